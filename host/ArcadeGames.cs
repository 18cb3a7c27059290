// Master's arcade games, as the GameStart scene holds them: the eight cabinets with their prices.
using UnityEngine;

namespace Host
{
	public static class ArcadeGames
	{
		public static readonly string[] Names = { "ne", "lw", "mh", "mm", "mp", "mu", "np", "nw" };

		public static ArcadeGame[] All()
		{
			var games = new ArcadeGame[Names.Length];
			for (int i = 0; i < Names.Length; i++)
				games[i] = new ArcadeGame
				{
					name = Names[i],
					displayName = Names[i].ToUpperInvariant(),
					androidKey = "Arcade" + Names[i],
					cabinet = Art.Sprite(Names[i] + "Cabinet"),
					playCost = 5,
					paidUnlockCost = i == 0 ? 0 : 100,
					unlockText = "Unlock " + Names[i],
					audioCues = Art.Clips(Names[i] + "Cue", 1),
				};
			return games;
		}
	}
}
