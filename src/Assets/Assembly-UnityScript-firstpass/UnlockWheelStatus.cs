// The unlock wheel's state (UnlockWheelManager.currentState).
[System.Serializable]
public enum UnlockWheelStatus
{
	Clear,
	Spinning,
	Notify
}
