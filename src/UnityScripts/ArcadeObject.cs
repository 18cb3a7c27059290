using System;
using UnityEngine;

// An arcade cabinet. The manager marks the one in the middle as centered: it shows its game's name, cost and lock.
[Serializable]
public class ArcadeObject : MonoBehaviour
{
	[HideInInspector]
	public bool centered;

	public TextMesh nameText;

	public TextMesh costText;

	public SpriteRenderer lockIcon;

	public virtual void Update()
	{
		ArcadeManager manager = (ArcadeManager)FindObjectOfType(typeof(ArcadeManager));
		int index = manager == null || manager.displays == null ? -1 : Array.IndexOf(manager.displays, gameObject);
		ArcadeGame game = index >= 0 && index < manager.games.Length && centered ? manager.games[index] : null;
		nameText.text = game != null ? game.displayName : string.Empty;
		costText.text = game != null ? game.playCost.ToString() : string.Empty;
		Color color = lockIcon.color;
		color.a = game != null && PlayerPrefs.GetInt("Arcade" + game.name) != 1 ? 1 : 0;
		lockIcon.color = color;
	}
}
