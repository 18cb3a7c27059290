// The unlock wheel: Dylan by his slot machine (three reels, the price shown twice, a lever), the dark backdrop,
// the card that shows what was won and the leave button (RemixLeave: back to the map).
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the unlock-wheel scene. It gives one UnlockWheelManager three reel sprites on the
	/// machine, a win-card prefab and a talking Dylan. It sets the three sound arrays by field name
	/// and adds a lever and a leave button.
	/// </summary>
	public static class UnlockWheel
	{
		public const string Name = "UnlockWheel";

		/// <summary>
		/// The card sits at z = -6 so it is placed in front of the other objects, which sit at z =
		/// 0.
		/// </summary>
		public static readonly Vector3 Lever = new Vector3(6, -10, 0), Card = new Vector3(0, 0, -6), Leave = new Vector3(-6, -13, 0);

		public static void Build()
		{
			GameObject root = new GameObject("UnlockWheelManager");
			UnlockWheelManager manager = root.AddComponent<UnlockWheelManager>();
			manager.machine = Art.Object("Machine", null, 0, 2);
			// The three reels are children of the machine at local x = -3, 0 and 3.
			manager.slot1 = Art.Object("Slot1", manager.machine.transform, -3, 0).GetComponent<SpriteRenderer>();
			manager.slot2 = Art.Object("Slot2", manager.machine.transform, 0, 0).GetComponent<SpriteRenderer>();
			manager.slot3 = Art.Object("Slot3", manager.machine.transform, 3, 0).GetComponent<SpriteRenderer>();
			manager.spinningSprites = Art.Sprites("Spinning", 6);
			manager.specialSprites = Art.Sprites("Special", 3);
			manager.lockedItems = new GameObject[0];
			manager.notifier = Art.Prefab("UnlockCard", go =>
			{
				// The card prefab is placed at Card and scaled 16× in x and y.
				go.transform.position = Card;
				go.transform.localScale = new Vector3(16, 16, 1);
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<ButtonSquare>();
				UnlockThing card = go.AddComponent<UnlockThing>();
				// Item writes the text mesh straight into the card's field through out, so each
				// item and its text are set in one call.
				card.unlock1Item = Item(go, 1, out card.unlock1Text);
				card.unlock2Item = Item(go, 2, out card.unlock2Text);
				card.unlock3Item = Item(go, 3, out card.unlock3Text);
			});
			GameObject dylan = Art.Object("Dylan", null, -5, -8);
			DylanTalk talk = dylan.AddComponent<DylanTalk>();
			talk.mouth = Art.Object("Mouth", dylan.transform, 0, 1).GetComponent<SpriteRenderer>();
			talk.mouthClosed = Art.Sprite("MouthClosed");
			talk.mouthOpen = Art.Sprite("MouthOpen");
			manager.dylan = talk;
			foreach (string s in new[] { "welcome", "win", "lose" })
				typeof(UnlockWheelManager).GetField(s + "Sounds").SetValue(manager, Art.Clips("Dylan" + char.ToUpper(s[0]) + s.Substring(1), 2, 1.5f));
			DollarStore.Button("Lever", null, Lever, 3).AddComponent<UnlockSpinButton>().manager = manager;
			DollarStore.Button("Leave", null, Leave, 3).AddComponent<RemixLeave>().transition = Art.Prefab("Transition", go => go.AddComponent<SpriteRenderer>());
			Art.Fill(manager, 2);
			// Cleared after Art.Fill, so the manager starts with no card referenced.
			manager.currentNotifier = null;
		}

		/// <summary>
		/// Creates ItemN under the card and TextN under that item. For example, n = 2 gives Item2
		/// with its child Text2.
		/// </summary>
		static GameObject Item(GameObject card, int n, out TextMesh text)
		{
			GameObject item = Art.Object("Item" + n, card.transform);
			text = Art.Object("Text" + n, item.transform).AddComponent<TextMesh>();
			return item;
		}
	}
}
