// Master's worlds, as the GameStart scene holds them: one World per map entry, named as the PlayerPrefs keys
// of src/ name them, with blank art and silent music.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Worlds
	{
		/// <summary>The map's worlds in order: name, full name and kind.</summary>
		public static readonly (string name, string full, WorldSelect kind)[] Map =
		{
			("PackingPeanutFactory", "Packing Peanut Factory", WorldSelect.MicroGames),
			("DollarStore", "Dollar Store", WorldSelect.DollarStore),
			("Museum", "Museum", WorldSelect.MicroGames),
			("GameDev", "Game Dev", WorldSelect.MicroGames),
			("Theater", "Theater", WorldSelect.Theater),
			("HighSchool", "High School", WorldSelect.MicroGames),
			("Arcade", "Arcade", WorldSelect.Arcade),
			("Neverland", "Neverland", WorldSelect.MicroGames),
			("UnlockWheel", "Unlock Wheel", WorldSelect.UnlockWheel),
			("Apartment", "Apartment", WorldSelect.MicroGames),
			("Movies", "Movies", WorldSelect.MicroGames),
			("VRTraining", "VR Training", WorldSelect.Remix),
			("MothersHouse", "Mother's House", WorldSelect.MicroGames),
			("Finale", "Finale", WorldSelect.MicroGames),
		};

		/// <summary>The microgames of each microgame world by script name, the boss game last; a script that is
		/// not in the build is left out, and a world left with none plays TestGame.</summary>
		public static readonly Dictionary<string, string[]> GameNames = new Dictionary<string, string[]>
		{
			["PackingPeanutFactory"] = new[] { "BoxFill", "ItemCatch", "CEOCapture", "CastleBuild", "PeanutStamp", "PeanutCannon", "PeanutCannons", "MouldPour", "SortItems", "CEOTend", "RolePlay" },
			["Museum"] = new[] { "OuijaBoard", "PlanetLine", "EducationalFilm", "CrystalGaze", "TreeCount", "LightCombine", "SpectroMeter", "VacuumSuck", "DemonBury" },
			["GameDev"] = new[] { "BirdFlap", "BreakOut", "PlatformJump", "VolcanoEscape", "TrainRun", "CarChase", "MineCart", "SpaceBreathe", "DoomShoot", "HellEscape" },
			["HighSchool"] = new[] { "AmandaDance", "GideonDate", "TenderKiss", "TitleCards", "OneLiners", "IntenseLooks", "PianoPlay", "PhoneCall", "TarotCards", "MonsterFeed" },
			["Neverland"] = new[] { "SharkAvoid", "TentacleSwing", "TentacleGrab", "DemonShowdown", "DodgeFire", "DemonAct", "DalteviaSing", "DorbenixArrange", "DemonBury" },
			["Apartment"] = new[] { "CleanUp", "StewCook", "hx", "MicroPay", "PeterTapper", "CatchTheDrop", "SoftShower", "VHSStack", "PaperFile", "RolePlay" },
			["Movies"] = new[] { "SniperShoot", "RideShoot", "GuardDog", "MineralSteal", "RocketLaunch", "AsteroidStop", "CannonTwo", "ChickenPluck", "HellEscape" },
			["MothersHouse"] = new[] { "BloodStream", "PeanutMine", "BalloonPop", "MessUp", "GideonDate", "MonsterFeed" },
			["Finale"] = new[] { "BoxFill", "OuijaBoard", "BirdFlap", "AmandaDance", "SharkAvoid", "CleanUp", "SniperShoot", "BloodStream", "DemonBury" },
		};

		/// <summary>Games (boss last) that a test gives every microgame world instead of the table's.</summary>
		public static string[] GamesOverride;

		/// <summary>
		/// Gives a world's microgame script names with the boss last; Games and Boss both read it.
		/// </summary>
		static string[] Names(string world)
		{
			string[] names;
			// A world missing from GameNames, such as DollarStore or VRTraining, gets an empty
			// array before GamesOverride is checked, so the override only reaches worlds that have
			// a table entry.
			if (!GameNames.TryGetValue(world, out names)) return new string[0];
			if (GamesOverride != null) return GamesOverride;
			// A name is kept only if some type in Master's assembly has exactly that simple name;
			// GetTypes runs again for each name.
			names = names.Where(n => typeof(Master).Assembly.GetTypes().Any(t => t.Name == n)).ToArray();
			// Fewer than two names would leave no regular game beside the boss, so two TestGames
			// give one game and one boss. A world whose only compiled script is BoxFill ends up
			// with TestGame twice.
			return names.Length >= 2 ? names : new[] { "TestGame", "TestGame" };
		}

		static GameObject[] Games(string world)
		{
			string[] names = Names(world);
			// Every name but the last becomes a prefab through MicrogamePrefabs.Prefab. If all
			// nine of Museum's scripts are in the build, they give eight games, and DemonBury is
			// left for Boss. A world without names gets an empty array, never null.
			return names.Length == 0 ? new GameObject[0] : names.Take(names.Length - 1).Select(MicrogamePrefabs.Prefab).ToArray();
		}

		static GameObject Boss(string world)
		{
			string[] names = Names(world);
			// The last name, or null for a world with no names. Games and Boss each call Names, so
			// they agree only while GamesOverride stays unchanged between the two calls.
			return names.Length == 0 ? null : MicrogamePrefabs.Prefab(names[names.Length - 1]);
		}

		public static World[] All()
		{
			var worlds = new World[Map.Length];
			// The result keeps Map's order, so index i describes Map[i].
			for (int i = 0; i < Map.Length; i++) worlds[i] = Make(Map[i].name, Map[i].full, Map[i].kind);
			return worlds;
		}

		/// <summary>
		/// Builds one world's data from its map entry: the game lists come through Games and Boss,
		/// and the covers, UI and success object come from RunPrefabs by name. Every world gets the
		/// same two colours, and the two keys join the name with Easy or Hard, as in MuseumEasy.
		/// </summary>
		public static World Make(string name, string full, WorldSelect kind)
		{
			return new World
			{
				basic = new WorldBasic
				{
					worldNameVar = name,
					worldNameFull = full,
					world = kind,
					games = Games(name),
					bossGame = Boss(name),
					covers = RunPrefabs.Covers(name),
					UI = RunPrefabs.UI(name),
					successObject = RunPrefabs.Success(name),
					colors = new[] { new Color(1, 0.5f, 0.2f), new Color(0.2f, 0.5f, 1) },
					androidEasyKey = name + "Easy",
					androidHardKey = name + "Hard",
				},
				text = Cutscenes.WorldText(name),
				audio = new WorldAudio
				{
					music = Art.Clips(name + "Music", 3, 60),
					success = Art.Clip(name + "Success"),
					failure = Art.Clip(name + "Failure"),
					speedUp = Art.Clip(name + "SpeedUp"),
					bossGameSounds = Art.Clips(name + "Boss", 1),
					transitionIn = Art.Clip(name + "In"),
					transitionOut = Art.Clip(name + "Out"),
				},
			};
		}
	}
}
