// Cutscene data as the scenes hold it: lines with their sides and backgrounds.
using UnityEngine;

namespace Host
{
	public static class Cutscenes
	{
		public static SideInfo Side() { return new SideInfo { mouth = new MouthState[0] }; }

		public static Line EmptyLine(string dialogue, float targetTime)
		{
			return new Line
			{
				dialogue = dialogue,
				targetTime = targetTime,
				leftSide = Side(),
				rightSide = Side(),
				center = Side(),
				background = new Background { mouth = new MouthState[0], specialDirection = "" },
				backgroundColor = new Color(0, 0, 0, 0.5f),
			};
		}
	}
}
