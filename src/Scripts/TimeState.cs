// The world map's time of day, in the normal or the evil map.
public enum TimeState
{
	DayNormal,
	DayEvil,
	NightNormal,
	NightEvil
}
