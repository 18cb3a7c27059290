// Prefabs that Master and the scenes share: the notification and the unlock-saving note.
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		/// <summary>The notification: a text box whose TextManager plays one line; NotificationManager gives it the text.
		/// It starts in place and a tap anywhere closes it (ButtonRectangle runs on Update), so it works while a tutorial hint freezes time.</summary>
		public static GameObject Notification()
		{
			return Art.Prefab("Notification", go =>
			{
				go.transform.position = new Vector3(-7.74f, 10, -4);
				go.AddComponent<ButtonRectangle>().boundMultiplier = 100;
				go.AddComponent<TextMesh>();
				NotificationManager manager = go.AddComponent<NotificationManager>();
				manager.looks = new[] { Art.Object("Tutorial", go.transform), Art.Object("Locked", go.transform), Art.Object("Coins", go.transform) };
				TextManager text = go.AddComponent<TextManager>();
				text.notification = true;
				text.lines = new[] { Cutscenes.EmptyLine("", 1000) }; // a line that waits for the tap (its letters show at once)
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
