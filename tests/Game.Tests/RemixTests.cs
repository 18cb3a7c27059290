/*
 * Drives the remix machine scene with simulated taps and keys, checking its first-play tip, world
 * and difficulty choice, the launch of the combined game list, and stepping back out to the map.
 * Each test goes through Enter, which loads GameStart to reach the Master on the main camera,
 * writes the beaten flags, picks VRTraining as the current world and only then loads VRMachine.
 * PlayerPrefs written before Enter, such as RemixHasBeenPlayed, shape what the machine does on
 * arrival. A Restart followed by a second Enter checks what survives in PlayerPrefs into a new
 * entry.
 */
using System.Linq;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RemixTests : GameTest
	{
		/// <summary>
		/// Set again by every Enter; the asserts read its worlds list to find a world by its
		/// worldNameVar.
		/// </summary>
		Master master;

		/// <summary>Enters the remix machine from the map, as the VR Training world, with the given worlds beaten.</summary>
		void Enter(params string[] beaten)
		{
			Load("GameStart");
			Run(0.1f);
			master = Camera.main.GetComponent<Master>();
			// Written after GameStart and before VRMachine loads, so the machine scene already
			// sees them when it starts.
			foreach (string w in beaten) PlayerPrefs.SetInt(w + "BeatEndPlayed", 1);
			Master.currentWorld = master.worlds.First(w => w.basic.worldNameVar == "VRTraining");
			Load("VRMachine");
			Run(0.5f);
		}

		static void TapAt(Vector3 p) { Tap(p.x, p.y); }

		/// <summary>
		/// Turns a world name into its button position through its index in VRMachine.WorldNames; a
		/// name not in the list gives -1, which is passed to World unchanged.
		/// </summary>
		static Vector3 WorldButton(string name) { return VRMachine.World(System.Array.IndexOf(VRMachine.WorldNames, name)); }

		/// <summary>
		/// Returns the first line of the shown notification with line breaks turned into spaces, or
		/// an empty string when nothing is notifying, so asserts can compare single-line text.
		/// </summary>
		static string Notice() { return Master.notifying ? Object.FindObjectOfType<NotificationManager>().GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " ") : ""; }

		[Fact]
		public void TheIntroGivesItsTipOnceOnly()
		{
			Enter();
			// No tip right after entry; it shows only after one more second.
			Assert.Equal("", Notice());
			Run(1);
			Assert.Equal("Earn coins by combining levels!", Notice());
			Assert.Equal(1, PlayerPrefs.GetInt("RemixHasBeenPlayed"));
			Assert.Equal("RemixOpening", master.worlds.First(w => w.basic.worldNameVar == "VRTraining").text.regularOpening.name);
			// The second entry has RemixHasBeenPlayed at 1, so no tip shows even after two
			// seconds.
			Restart();
			Enter();
			Run(2);
			Assert.Equal("", Notice());
		}

		[Fact]
		public void GoLoadsTheChosenBeatenWorldsGamesInTheChosenDifficulty()
		{
			// Marks the intro as seen, so no tip notification is raised on entry.
			PlayerPrefs.SetInt("RemixHasBeenPlayed", 1);
			Enter("Museum", "HighSchool");
			Assert.Null(GameObject.Find("GameDev"));
			World museum = master.worlds.First(w => w.basic.worldNameVar == "Museum"), school = master.worlds.First(w => w.basic.worldNameVar == "HighSchool");
			TapAt(WorldButton("Museum"));
			TapAt(WorldButton("HighSchool"));
			// A second tap on HighSchool turns it off again, as the saved 1 for Museum and 0 for
			// HighSchool show.
			TapAt(WorldButton("HighSchool"));
			Assert.Equal(1, PlayerPrefs.GetInt("MuseumRemixIsSelected"));
			Assert.Equal(0, PlayerPrefs.GetInt("HighSchoolRemixIsSelected"));
			// HighSchool back on, so both worlds are chosen before Next.
			TapAt(WorldButton("HighSchool"));
			TapAt(VRMachine.Next);
			Assert.Equal(2, RemixManager.step);
			Run(1);
			TapAt(VRMachine.Hard);
			Assert.Equal(1, PlayerPrefs.GetInt("RemixIsHardMode"));
			// Easy and then Hard again still ends in hard mode.
			TapAt(VRMachine.Easy);
			TapAt(VRMachine.Hard);
			Assert.True(RemixManager.hardMode);
			TapAt(VRMachine.Next);
			Assert.True(RunUntil(() => Loads.Contains("MicroGameLauncher"), 3));
			// The launched world's games are Museum's followed by HighSchool's, in that order.
			Assert.Equal(museum.basic.games.Concat(school.basic.games), Master.currentWorld.basic.games);
			Assert.Contains(Master.currentWorld.basic.bossGame, new[] { museum.basic.bossGame, school.basic.bossGame });
			Assert.True(Master.hardMode);
			NoExceptions();
		}

		[Fact]
		public void GoWithNoWorldChosenAsksForOneAndTheChoicesAreKept()
		{
			PlayerPrefs.SetInt("RemixHasBeenPlayed", 1);
			PlayerPrefs.SetInt("RemixIsHardMode", 1);
			Enter("Museum");
			TapAt(VRMachine.Next);
			Run(1);
			// Hard mode saved before entry is already active at the difficulty step.
			Assert.True(RemixManager.hardMode);
			// Next with no world chosen drops back to step 1 with a notice and loads nothing.
			TapAt(VRMachine.Next);
			Run(0.1f);
			Assert.Equal("You must select at least one world!", Notice());
			Assert.Equal(1, RemixManager.step);
			Assert.DoesNotContain("MicroGameLauncher", Loads);
			// A selection written straight into PlayerPrefs shows as a selected button on the next
			// entry.
			PlayerPrefs.SetInt("MuseumRemixIsSelected", 1);
			Restart();
			Enter("Museum");
			Assert.True(Find<RemixWorldButton>().selected);
		}

		[Fact]
		public void BackStepsBackAndAtStepOneLeavesForTheMap()
		{
			PlayerPrefs.SetInt("RemixHasBeenPlayed", 1);
			Enter("Museum");
			TapAt(VRMachine.Next);
			Run(1.5f);
			// Back from step 2 returns to step 1; escape at step 1 then sets leaving and loads the
			// map.
			TapAt(VRMachine.Back);
			Assert.Equal(1, RemixManager.step);
			Key("escape");
			Assert.True(RemixManager.leaving);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			Restart();
			PlayerPrefs.SetInt("RemixHasBeenPlayed", 1);
			Enter("Museum");
			Run(1);
			TapAt(VRMachine.Leave);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			NoExceptions();
		}
	}
}
