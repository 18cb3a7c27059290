// The arcade's screen state (ArcadeManager.currentState).
[System.Serializable]
public enum ArcadeState
{
	Selecting,
	Playing,
	Results,
	Leaving,
	Notification
}
