// StewCook: the foods' belt, from their hidden spot above along two rows over the pot and out again.
using UnityEngine;

namespace Host.Microgames
{
	public static class StewCook
	{
		public static void Setup(GameObject prefab)
		{
			prefab.GetComponent<global::StewCook>().locations = new[]
			{
				new Vector3(0, 12), new Vector3(-9, 4), new Vector3(9, 4), new Vector3(9, 0), new Vector3(-9, 0), new Vector3(0, 12),
			};
		}
	}
}
