// How a ConstantObjectMovement moves its object: turning, sliding, or floating about where it started.
public enum TypeOfMovement
{
	Rotate,
	Move,
	Float
}
