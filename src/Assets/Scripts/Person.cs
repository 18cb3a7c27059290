// Who hums along with the music (AudioManager.humCharacter).
public enum Person
{
	None,
	Peter
}
