// Master's worlds, as the GameStart scene holds them: one World per map entry, named as the PlayerPrefs keys
// of src/ name them, with blank art and silent music.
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

		public static World[] All()
		{
			var worlds = new World[Map.Length];
			for (int i = 0; i < Map.Length; i++) worlds[i] = Make(Map[i].name, Map[i].full, Map[i].kind);
			return worlds;
		}

		public static World Make(string name, string full, WorldSelect kind)
		{
			return new World
			{
				basic = new WorldBasic
				{
					worldNameVar = name,
					worldNameFull = full,
					world = kind,
					games = new GameObject[0],
					covers = new GameObject[0],
					colors = new[] { new Color(1, 0.5f, 0.2f), new Color(0.2f, 0.5f, 1) },
					androidEasyKey = name + "Easy",
					androidHardKey = name + "Hard",
				},
				text = new WorldText(),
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
