// What a cutscene records while it plays (None when it just plays).
public enum RecordType
{
	None,
	Left,
	Right,
	Center,
	Background,
	MusicTiming,
	FlushSprites,
	BackgroundSpeed,
	DeleteLines
}
