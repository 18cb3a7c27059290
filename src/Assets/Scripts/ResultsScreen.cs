using UnityEngine;
using System.Collections;

// The results prefab's component, on its root and on each of its buttons. A button's "Clicked" sets
// GameManager.replay as the button says and finishes the screen, which GameManager waits for.
[System.Serializable]
public class ResultsScreen : MonoBehaviour
{
	// true while a piece-getting notice is shown over the results
	static public bool notifying;

	[HideInInspector]
	public bool finished;

	// on a button: whether it plays the world again (else it goes back to the map)
	public bool replay;

	public virtual void Clicked()
	{
		if (notifying)
			return;
		ResultsScreen screen = (ResultsScreen)transform.root.GetComponent(typeof(ResultsScreen));
		if (screen == null)
			screen = this;
		if (screen.finished)
			return;
		GameManager.replay = replay;
		screen.finished = true;
		Destroy(screen.gameObject, 0.5f);
	}
}
