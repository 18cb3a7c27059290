// The host's watch on the GameController: it tells each GameComplete that MicroTester or GameManager takes,
// whether the game sent it as a message or called it (most microgames call it).
using System;
using UnityEngine;

namespace Host
{
	public class CompleteLog : MonoBehaviour
	{
		public static event Action<bool> Completed;

		bool testerWas = true;
		int games = -1, lives = -1;

		public void LateUpdate()
		{
			if (GetComponent<global::MicroTester>() != null)
			{
				if (global::MicroTester.pausable && !testerWas) Tell(!global::MicroTester.failure);
				testerWas = global::MicroTester.pausable;
			}
			if (GetComponent<GameManager>() != null)
			{
				if (games >= 0 && GameManager.gameNumber == games + 1) Tell(true);
				if (lives >= 0 && GameManager.lives == lives - 1 && !GetComponent<GameManager>().quitting) Tell(false);
				games = GameManager.gameNumber;
				lives = GameManager.lives;
			}
		}

		static void Tell(bool success) { if (Completed != null) Completed(success); }
	}
}
