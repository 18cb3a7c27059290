// What the player character is doing, which picks the frames its AnimationManager parts show.
public enum PlayerState
{
	StandingFront,
	WalkingFront,
	StandingBack,
	WalkingBack,
	SpecialHeadBob,
	Cutscene
}
