// The kind of a world, which decides the scene that GoToWorld loads for it.
public enum WorldSelect
{
	MicroGames,
	DollarStore,
	Theater,
	Arcade,
	UnlockWheel,
	Remix
}
