// The control a microgame asks for, shown by Controls before it starts.
public enum MiniGameControlType
{
	Tap,
	Tilt,
	LeftRight,
	Drag
}
