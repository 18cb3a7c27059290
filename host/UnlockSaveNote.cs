// The stand-in of the purchase screen that offers to unlock saving (UnlockSavingButton opens it): no purchase
// can be made here, so the store answers unpaid and the note closes; SaveSystemAvailable is left as it is.
using UnityEngine;

namespace Host
{
	public class UnlockSaveNote : MonoBehaviour
	{
		public virtual void SkipTheSpeaking()
		{
			Debug.Log("Unlock saving: not purchased (the store's stand-in answers unpaid)");
			Destroy(gameObject, 1);
		}
	}
}
