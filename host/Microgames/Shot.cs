// A shot in flight (the motion its prefab plays): the game's ConstantObjectMovement moves it at a constant velocity.
using UnityEngine;

namespace Host.Microgames
{
	public static class Shot
	{
		public static GameObject Prefab(string name, Vector3 velocity)
		{
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>().sprite = Art.Sprite(name);
				ConstantObjectMovement movement = go.AddComponent<ConstantObjectMovement>();
				movement.movement = TypeOfMovement.Move;
				movement.speed = velocity;
			});
		}
	}
}
