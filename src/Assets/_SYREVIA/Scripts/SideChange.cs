// Which part of a side a cutscene recording changes.
public enum SideChange
{
	MouthStates,
	Speaking,
	Flipped,
	Frown,
	ClearMouth,
	SpriteType
}
