/*
 * Drives the DollarStore scene by tapping points from Host.Scenes.DollarStore, such as letters,
 * song slots and buttons. It then checks DollarStoreManager's static state, PlayerPrefs flags,
 * icon sprite names, and which voice clip AudioManager's cutscene source plays. Enter boots
 * GameStart, opens the store, waits 1.5 s and caches the manager. OpenCheats taps the cheat
 * button, waits for CheatMenu, and then waits another half second. Type needs that state, because
 * letters typed outside the menu leave the code empty.
 */
using System.Linq;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DollarStoreTests : GameTest
	{
		/// <summary>
		/// Set by Enter, or by hand in the secret code test. The greeting test leaves it null.
		/// </summary>
		DollarStoreManager manager;

		void Enter()
		{
			Load("GameStart");
			Run(0.1f);
			Load("DollarStore");
			Run(1.5f);
			manager = Find<DollarStoreManager>();
		}

		static void TapAt(Vector3 p) { Tap(p.x, p.y); }

		void Type(string code)
		{
			// Each character is one tap at its letter key, and each tap takes three frames.
			foreach (char c in code) TapAt(DollarStore.Letter(c));
		}

		void OpenCheats()
		{
			TapAt(DollarStore.CheatButton);
			// A timeout is not asserted here. The following half second gives the menu time before
			// typing.
			RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.CheatMenu, 3);
			Run(0.5f);
		}

		/// <summary>
		/// Gives the clip name only while it plays and "" when silent, so tests can check both a
		/// line and silence.
		/// </summary>
		static string Talking() { return AudioManager.instance.cutscene.isPlaying ? AudioManager.instance.cutscene.clip.name : ""; }

		[Fact]
		public void JalmeraGreetsOnEnteringAndTalksWhenTapped()
		{
			Load("GameStart");
			Run(0.1f);
			Load("DollarStore");
			Run(0.1f);
			Assert.StartsWith("JalmeraWelcome", Talking());
			SpriteRenderer mouth = Find<WelveraTalk>().mouth;
			var shapes = new System.Collections.Generic.HashSet<string>();
			// Twenty single frames collect the mouth sprite names. Sorting lets the set be
			// compared with the two expected shapes in any order.
			for (int i = 0; i < 20; i++) { Engine.Step(); shapes.Add(mouth.sprite.name); }
			Assert.Equal(new[] { "MouthClosed", "MouthOpen" }, shapes.OrderBy(n => n));
			Run(2);
			Assert.Equal("", Talking());
			Assert.Equal("MouthClosed", mouth.sprite.name);
			TapAt(DollarStore.TalkButton);
			Assert.StartsWith("JalmeraTalk", Talking());
			NoExceptions();
		}

		[Fact]
		public void AnOwnedSongPlaysAndAnUnpaidOneOpensItsPurchaseScreenAndStaysLocked()
		{
			Enter();
			// An unpaid song answers with the buy line and a purchase screen. After the state
			// returns to Clear, the flag is still 0 and the icon stays IconOff.
			TapAt(DollarStore.Song(0));
			Assert.Equal(DollarStoreStatus.Active, DollarStoreManager.currentState);
			Assert.StartsWith("JalmeraBuyThat", Talking());
			Assert.NotNull(Find<Host.PurchaseScreen>());
			Assert.True(RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.Clear, 3));
			Assert.Equal(0, PlayerPrefs.GetInt("PaidSongOneUnlocked"));
			Assert.Equal("IconOff", manager.dollarSongs[0].iconHolders[0].transform.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);

			// Setting the flag directly counts as owning the song. A tap then raises the curtain
			// and plays a text, and afterwards the icon shows IconOn.
			PlayerPrefs.SetInt("PaidSongOneUnlocked", 1);
			TapAt(DollarStore.Song(0));
			Assert.True(manager.curtain);
			Assert.NotNull(Find<TextManager>());
			Assert.True(RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.Clear, 6));
			Assert.Equal("IconOn", manager.dollarSongs[0].iconHolders[0].transform.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);
			NoExceptions();
		}

		[Fact]
		public void OwningAllSixPaidSongsUnlocksTheSpendySong()
		{
			Enter();
			// The first five of the six song flags are set, and the spendy flag stays 0 on the
			// next tap. Setting the sixth and tapping again unlocks it, so the check runs on a
			// tap.
			foreach (string v in DollarStore.SongVariables.Take(5)) PlayerPrefs.SetInt(v, 1);
			TapAt(DollarStore.Song(0));
			Assert.Equal(0, PlayerPrefs.GetInt("PaidSongSpendyUnlocked"));
			RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.Clear, 6);
			PlayerPrefs.SetInt(DollarStore.SongVariables[5], 1);
			TapAt(DollarStore.Song(1));
			Assert.Equal(1, PlayerPrefs.GetInt("PaidSongSpendyUnlocked"));
		}

		[Fact]
		public void AKnownCheatCodeTypedAndSubmittedTurnsTheCheatOnWithTheFlash()
		{
			Enter();
			OpenCheats();
			Type("CABARET");
			// The horizontal display shows the code as it was typed.
			Assert.Equal("CABARET", manager.cheatCodeDisplaysHorizontal[0].text);
			TapAt(DollarStore.SubmitButton);
			Assert.Equal(1, PlayerPrefs.GetInt("CHEAT:CABARET"));
			Assert.True(manager.cheatFlash.color.a > 0.5f);
			Assert.Contains(AudioManager.instance.sounds, s => s.isPlaying && s.clip.name.StartsWith("cheatSuccessSounds"));
			// A successful submit clears the typed code.
			Assert.Equal("", manager.currentCheatCode);
			NoExceptions();
		}

		[Fact]
		public void AnUnknownCodeFailsAndChangesNothingAndTheSaveCodesNeedTheSaveSystem()
		{
			Enter();
			OpenCheats();
			// A snapshot of four keys is taken before the failing codes, and the final comparison
			// shows none of them changed.
			var before = new[] { "CHEAT:CABARET", "PaidSongFanUnlocked", "WorldMapState", "TutorialFinished" }.Select(k => PlayerPrefs.GetInt(k)).ToArray();
			// Without SaveSystemAvailable, the two save codes fail just like an unknown code.
			foreach (string code in new[] { "NOTACODE", "LASTFIVEYEARS", "THESPECIALBEANS" })
			{
				Type(code);
				TapAt(DollarStore.SubmitButton);
				Assert.Contains(AudioManager.instance.sounds, s => s.isPlaying && s.clip.name.StartsWith("cheatFailSounds"));
				AudioManager.StopSound();
			}
			Assert.Equal(before, new[] { "CHEAT:CABARET", "PaidSongFanUnlocked", "WorldMapState", "TutorialFinished" }.Select(k => PlayerPrefs.GetInt(k)).ToArray());

			// With SaveSystemAvailable, LASTFIVEYEARS sets the world map to 2 and beats only the
			// first world. THESPECIALBEANS also beats Movies and finishes act one.
			PlayerPrefs.SetInt("SaveSystemAvailable", 1);
			Type("LASTFIVEYEARS");
			TapAt(DollarStore.SubmitButton);
			Assert.Equal(2, PlayerPrefs.GetInt("WorldMapState"));
			Assert.Equal(1, PlayerPrefs.GetInt("PackingPeanutFactoryBeaten"));
			Assert.Equal(0, PlayerPrefs.GetInt("MoviesBeaten"));
			PlayerPrefs.SetInt("SaveSystemAvailable", 1);
			Type("THESPECIALBEANS");
			TapAt(DollarStore.SubmitButton);
			Assert.Equal(1, PlayerPrefs.GetInt("MoviesBeaten"));
			Assert.Equal(1, PlayerPrefs.GetInt("ActOneFinished"));
			NoExceptions();
		}

		[Fact]
		public void TheSecretCodeSungInTheFirstOpeningUnlocksTheFanSongAndCabaretAndAnEmptyCodeDoesNot()
		{
			Load("GameStart");
			Run(0.1f);
			// worlds[0] is made current so that the launcher plays its first opening, which stores
			// the secret number and code.
			Master.currentWorld = Camera.main.GetComponent<Master>().worlds[0];
			Load("MicroGameLauncher");
			Assert.True(RunUntil(() => GameManager.pausable, 15));
			Assert.InRange(PlayerPrefs.GetInt("ThisPlayersSecretNumber"), 1000000, 9000000);
			string code = PlayerPrefs.GetString("ThisPlayersSecretCode");
			// The stored code must equal GetCode applied to the stored number.
			Assert.Equal(Camera.main.GetComponent<Master>().GetCode(PlayerPrefs.GetInt("ThisPlayersSecretNumber")), code);
			Load("DollarStore");
			Run(1.5f);
			manager = Find<DollarStoreManager>();
			OpenCheats();
			// Submitting with nothing typed fails and unlocks nothing.
			TapAt(DollarStore.SubmitButton);
			Assert.Equal(0, PlayerPrefs.GetInt("PaidSongFanUnlocked"));
			Assert.Contains(AudioManager.instance.sounds, s => s.isPlaying && s.clip.name.StartsWith("cheatFailSounds"));
			Type(code);
			TapAt(DollarStore.SubmitButton);
			Assert.Equal(1, PlayerPrefs.GetInt("PaidSongFanUnlocked"));
			Assert.Equal(1, PlayerPrefs.GetInt("CHEAT:CABARET"));
			// After the right code, the icon on song slot 4 switches to IconOn.
			Assert.Equal("IconOn", manager.dollarSongs[4].iconHolders[0].transform.Find("Icon").GetComponent<SpriteRenderer>().sprite.name);
		}

		[Fact]
		public void TheCheatMenuKeepsTheLastFifteenLettersAndItsBackButtonClearsTheCode()
		{
			Enter();
			// Letters tapped before the menu opens are ignored.
			Type("AB");
			Assert.Equal("", manager.currentCheatCode);
			OpenCheats();
			// Sixteen letters are typed and only the last fifteen are kept, so A drops off. The
			// vertical display puts each letter followed by a newline.
			Type("ABCDEFGHIJKLMNOP");
			Assert.Equal("BCDEFGHIJKLMNOP", manager.currentCheatCode);
			Assert.Equal("BCDEFGHIJKLMNOP".Aggregate("", (s, c) => s + c + "\n"), manager.cheatCodeDisplaysVertical[0].text);
			TapAt(DollarStore.BackButton);
			Assert.Equal("", manager.currentCheatCode);
			Assert.True(RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.Clear, 2));
		}

		[Fact]
		public void LeavingSaysGoodbyeAndLoadsTheWorldMapButNotFromTheCheatMenu()
		{
			Enter();
			OpenCheats();
			// Escape in the cheat menu only returns to Clear and does not load WorldSelect.
			Key("escape");
			Assert.DoesNotContain("WorldSelect", Loads);
			Assert.True(RunUntil(() => DollarStoreManager.currentState == DollarStoreStatus.Clear, 2));
			Run(1);
			// Leaving sets the Leaving state, plays the goodbye line, creates a Transition, and
			// loads WorldSelect within 3 s.
			TapAt(DollarStore.LeaveButton);
			Assert.Equal(DollarStoreStatus.Leaving, DollarStoreManager.currentState);
			Assert.StartsWith("JalmeraGoodbye", Talking());
			Assert.NotNull(GameObject.Find("Transition(Clone)"));
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			NoExceptions();
		}
	}
}
