// VacuumSuck's ghost prefab and its vacuum, low in the middle; the game mutes its own AudioSource when sound is off.
using UnityEngine;

namespace Host.Microgames
{
	public static class VacuumSuck
	{
		public static void Setup(GameObject prefab)
		{
			global::VacuumSuck game = prefab.GetComponent<global::VacuumSuck>();
			prefab.AddComponent<AudioSource>();
			game.ghostPrefab = Art.Prefab("Ghost", go => go.AddComponent<SpriteRenderer>());
			game.vacuum = Art.Object("Vacuum", prefab.transform, 0, -6);
		}
	}
}
