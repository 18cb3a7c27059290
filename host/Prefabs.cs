// Prefabs that Master and the scenes share: the notification, the player character and the unlock-saving note.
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

		/// <summary>The player character: PlayerManager puts on the saved hair, eyes, top and bottom (items named as their
		/// unlock keys) in their colours; each part's AnimationManager shows the walking frame of its step.</summary>
		public static GameObject Player()
		{
			return Art.Prefab("Player", go =>
			{
				go.tag = "Player";
				go.AddComponent<SpriteRenderer>();
				Frames(go.AddComponent<AnimationManager>(), "Body", 4);
				PlayerManager player = go.AddComponent<PlayerManager>();
				GameObject mouth = Art.Object("Mouth", go.transform, 0, 1, -0.1f);
				Frames(mouth.AddComponent<AnimationManager>(), "Mouth", 1);
				Art.Fill(mouth.AddComponent<MouthMovement>());
				player.currentMouth = mouth;
				player.hair = Wardrobe.Items("Hair");
				player.eyes = Wardrobe.Items("Eyes");
				player.tops = Wardrobe.Items("Tops");
				player.bottoms = Wardrobe.Items("Bottoms");
				Color[] colors = { Color.white, Color.red, Color.blue, Color.green };
				player.hairColor = colors;
				player.eyesColor = colors;
				player.topsColor = colors;
				player.bottomsColor = colors;
				player.bodyColor = colors;
			});
		}

		public static AnimationManager Frames(AnimationManager part, string name, int count)
		{
			part.rotatingSprites = Art.Sprites(name, count);
			part.backSprites = Art.Sprites(name + "Back", count);
			part.cutsceneSprites = count > 1 ? Art.Sprites(name + "Pose", 10) : new Sprite[0];
			return part;
		}

		/// <summary>The note that offers to buy the save system.</summary>
		public static GameObject UnlockSaveNote()
		{
			return Art.Prefab("UnlockSaveNote", go => go.AddComponent<SpriteRenderer>());
		}
	}
}
