// Prefabs that Master and the scenes share: the notification and the unlock-saving note.
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		/// <summary>The notification: a text box whose TextManager plays one line; NotificationManager gives it the text.</summary>
		public static GameObject Notification()
		{
			return Art.Prefab("Notification", go =>
			{
				go.transform.position = new Vector3(-30, 10, -4);
				go.AddComponent<TextMesh>();
				NotificationManager manager = go.AddComponent<NotificationManager>();
				manager.looks = new[] { Art.Object("Tutorial", go.transform), Art.Object("Locked", go.transform), Art.Object("Coins", go.transform) };
				TextManager text = go.AddComponent<TextManager>();
				text.notification = true;
				text.lines = new[] { Cutscenes.EmptyLine("", 0) };
				text.background = Art.Object("Background", go.transform).GetComponent<SpriteRenderer>();
				text.options = new RecordOptions();
				text.credits = new CreditsInfo();
			});
		}

		/// <summary>The note that offers to buy the save system.</summary>
		public static GameObject UnlockSaveNote()
		{
			return Art.Prefab("UnlockSaveNote", go => go.AddComponent<SpriteRenderer>());
		}
	}
}
