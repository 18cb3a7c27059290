// The dollar store's screen state (DollarStoreManager.currentState).
[System.Serializable]
public enum DollarStoreStatus
{
	Clear,
	Leaving,
	Active,
	Between,
	CheatMenu
}
