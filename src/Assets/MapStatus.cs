// What the world map is showing.
public enum MapStatus
{
	Clear,
	Intro,
	Confirmation,
	HighScore,
	Menu,
	Notification,
	Returning
}
