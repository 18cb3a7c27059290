// What a shot does in flight (the motion its prefab plays): it moves at a constant velocity.
using UnityEngine;

namespace Host.Microgames
{
	public class Shot : MonoBehaviour
	{
		public Vector3 velocity;

		public virtual void Update() { transform.position += velocity * Time.deltaTime; }

		public static GameObject Prefab(string name, Vector3 velocity)
		{
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>().sprite = Art.Sprite(name);
				go.AddComponent<Shot>().velocity = velocity;
			});
		}
	}
}
