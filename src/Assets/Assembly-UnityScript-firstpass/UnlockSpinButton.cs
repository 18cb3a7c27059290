using UnityEngine;

// The unlock wheel's lever: a tap spins the wheel.
[System.Serializable]
public class UnlockSpinButton : MonoBehaviour
{
	public UnlockWheelManager manager;

	public virtual void Clicked()
	{
		StartCoroutine(manager.Spin());
	}
}
