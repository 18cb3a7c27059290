using System;
using UnityEngine;

// The seconds that the running arcade game has lasted, shown on its TextMesh while a game plays; the games set currentTime.
[Serializable]
public class ArcadeTimer : MonoBehaviour
{
	[NonSerialized]
	public static float currentTime;

	public virtual void Update()
	{
		// Format 0.00 shows 7.5 as 7.50; with no TextMesh attached, nothing happens.
		if (GetComponent(typeof(TextMesh)) != null)
			((TextMesh)GetComponent(typeof(TextMesh))).text = ArcadeManager.currentState == ArcadeState.Playing ? currentTime.ToString("0.00") : string.Empty;
	}
}
