// Master's arcade games, as the GameStart scene holds them: the eight cabinets with their prices and each game's
// prefab (its script with blank art; what Art.Fill can't guess is set after it), and the player prefab they run.
using System;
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
					androidKey = Names[i],
					game = Game(Names[i]),
					cabinet = Art.Sprite(Names[i] + "Cabinet"),
					playCost = 5,
					paidUnlockCost = 100,
					unlockText = "Unlock " + Names[i],
					audioCues = Art.Clips(Names[i] + "Cue", 1),
				};
			return games;
		}

		/// <summary>An arcade game's prefab: its script on a blank sprite, each empty field given a placeholder.</summary>
		public static GameObject Game(string name)
		{
			return Art.Prefab(name, go =>
			{
				go.AddComponent<SpriteRenderer>();
				Component game = Art.Fill(go.AddComponent(MicrogamePrefabs.Script(name)));
				switch (game)
				{
					case ne n:
						n.normalTextures = new Texture[] { new Texture(), new Texture() };
						n.bwTextures = new Texture[] { new Texture(), new Texture() };
						n.trains = new Train[0];
						n.trainHolder = Art.Object("TrainHolder", go.transform);
						n.trainHolder.transform.localScale = new Vector3(15, 15, 1);
						break;
					case mm m: m.playerPrefab = Prefabs.Player(); break;
					case mp p:
						p.playerPrefab = Prefabs.Player();
						p.virusPrefab = Particles("Virus", go.transform);
						p.virusSprites = Art.Sprites("Virus", 7);
						break;
					case mu u:
						u.playerPrefab = Prefabs.Player();
						go.transform.position = new Vector3(0, 0, 3.9f);
						break;
					case lw l:
						l.fireballs = new GameObject[4];
						l.highlights = new SpriteRenderer[4];
						for (int i = 0; i < 4; i++)
						{
							l.fireballs[i] = Art.Object("Fireball" + i, go.transform, 18.3f, -6 + 4 * i);
							l.highlights[i] = Art.Object("Highlight" + i, go.transform, 0, -6 + 4 * i).GetComponent<SpriteRenderer>();
						}
						l.player = Art.Object("Player", go.transform, 0, -2.5f);
						break;
					case nw w:
						w.fallingObject = Particles("Falling", go.transform);
						w.objectsOnScreen = new GameObject[0];
						w.objectsOnScreenTarget = new bool[0];
						break;
				}
			});
		}

		static GameObject Particles(string name, Transform parent)
		{
			GameObject o = Art.Object(name, parent, 0, 100);
			o.AddComponent<ParticleSystem>();
			return o;
		}

	}
}
