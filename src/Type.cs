// How a SpriteChoice answers SetSongSprite: switch to that sprite, fade in and out, or step through its sprites.
public enum Type
{
	Switch,
	Fade,
	Progression
}
