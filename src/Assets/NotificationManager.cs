using UnityEngine;
using System.Collections;

// The notification prefab's component, beside its TextManager: SetType gives the text to the first line
// and shows the look of its type. The TextManager ends the prefab when its text is done.
[System.Serializable]
public class NotificationManager : MonoBehaviour
{
	// one look a NotificationType, in its order
	public GameObject[] looks;

	[HideInInspector]
	public NotificationType type;

	public virtual void SetType(string text, NotificationType newType)
	{
		type = newType;
		TextManager manager = (TextManager)GetComponent(typeof(TextManager));
		if (manager != null && manager.lines != null && manager.lines.Length > 0)
			manager.lines[0].dialogue = text;
		else
			((TextMesh)GetComponent(typeof(TextMesh))).text = text;
		for (int i = 0; looks != null && i < looks.Length; i++)
			if (looks[i] != null)
				looks[i].SetActive(i == (int)newType);
	}
}
