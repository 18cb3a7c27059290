// The stand-in of a song's purchase screen: there is no store here, so the purchase answers unpaid and the
// screen closes; the song stays locked. Nothing here marks a song paid.
using UnityEngine;

namespace Host
{
	public class PurchaseScreen : MonoBehaviour
	{
		public string songVariable;

		public float closeAfter = 1f;

		public virtual void Start()
		{
			Debug.Log("Purchase " + songVariable + ": not paid (no store)");
			Destroy(gameObject, closeAfter);
		}

		/// <summary>The purchase screen for a song's PlayerPrefs key.</summary>
		public static GameObject Prefab(string songVariable)
		{
			return Art.Prefab("Purchase" + songVariable, go =>
			{
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<PurchaseScreen>().songVariable = songVariable;
			});
		}
	}
}
