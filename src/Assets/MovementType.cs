// How an ObjectMovementManager moves its object with the finger.
public enum MovementType
{
	Basic,
	Follow,
	Linear,
	Radial
}
