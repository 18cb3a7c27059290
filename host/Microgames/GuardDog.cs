// GuardDog's player walks with a PlayerManager; the dog starts between the doors.
using UnityEngine;

namespace Host.Microgames
{
	public static class GuardDog
	{
		public static void Setup(GameObject prefab)
		{
			global::GuardDog game = prefab.GetComponent<global::GuardDog>();
			// Clones the shared player prefab, so this game holds its own instance inside its
			// prefab.
			game.player = Object.Instantiate(Prefabs.Player());
			game.player.transform.parent = prefab.transform;
			// Set after parenting, so the offset is relative to the microgame root: the player
			// stands at y -6, level with the character and two units below the dog.
			game.player.transform.localPosition = new Vector3(0, -6, 0);
			game.dog = Art.Object("Dog", prefab.transform, 0, -4);
			game.character = Art.Object("Character", prefab.transform, 0, -6);
			game.buttonSprites = Art.Sprites("Button", 2);
			game.doorSprites = Art.Sprites("Door", 2);
		}
	}
}
