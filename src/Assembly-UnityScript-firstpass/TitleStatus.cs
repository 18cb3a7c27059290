// What the title screen is showing: the first launch's intro, home, the options, the customisation, or leaving.
public enum TitleStatus
{
	Intro,
	Home,
	Options,
	CustomizeNoColor,
	CustomizeColor,
	Leaving
}
