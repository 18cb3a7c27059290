// DalteviaSing's pointers start at the foot of their scales; the meters have six sprites each.
using UnityEngine;

namespace Host.Microgames
{
	public static class DalteviaSing
	{
		public static void Setup(GameObject prefab)
		{
			global::DalteviaSing game = prefab.GetComponent<global::DalteviaSing>();
			game.goalPointer = Art.Object("GoalPointer", prefab.transform, 6, 2.1f);
			game.playerPointer = Art.Object("PlayerPointer", prefab.transform, -6, -7.3f);
			game.lifeSprites = Art.Sprites("Life", 6);
			game.successSprites = Art.Sprites("Success", 6);
		}
	}
}
