/*
 * Checks the Theater hub scene under simulated taps: hub buttons and the states they switch to,
 * avatar and view positions, customising the theater pieces, the ledger's world pages and songs,
 * the dev request page, the soundtrack and leave buttons, and the show button's lock. Open loads
 * GameStart first, then the Theater, and runs three seconds by default; Press taps a named hub
 * button on the shared row at Hub.HubY. State is read from static fields such as
 * TheaterController.currentState and LedgerController.currentState, and choices persist in
 * PlayerPrefs, so tests write keys before Open to decide what is unlocked.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Hub = Host.Scenes.Theater;

namespace Game.Tests
{
	public class TheaterTests : GameTest
	{
		/// <summary>The Theater after GameStart, as the game reaches it; the ledger opens on the stats screen.</summary>
		void Open(float seconds = 3)
		{
			Load("GameStart");
			Run(0.1f);
			Load("Theater");
			Run(seconds);
		}

		static void Press(string hubButton)
		{
			// First throws if no hub button has the given name.
			Tap(Hub.Hub.First(b => b.name == hubButton).x, Hub.HubY);
			Run(0.3f);
		}

		/// <summary>Closes the notification as its box's tap does; returns its text.</summary>
		static string Dismiss()
		{
			NotificationManager box = Find<NotificationManager>();
			// The text is read before dismissing, since the box closes after Clicked.
			string text = box.GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " ");
			// Sends the same Clicked message the box's tap would, then waits up to three seconds
			// for the notification to close.
			box.SendMessage("Clicked");
			Assert.True(RunUntil(() => !Master.notifying, 3));
			return text;
		}

		/// <summary>
		/// Transform.Find returns null when the holder has no child of that name.
		/// </summary>
		static Transform Piece(string part) { return Find<TheaterManager>().theaterHolder.transform.Find(part); }

		[Fact]
		public void HubAvatarsWalkButtonsMoveTheViewAndSaveTheOutfitAndTheHintShowsOnce()
		{
			Open();
			TheaterController theater = Find<TheaterController>();
			Assert.Equal(TheaterStatus.Stats, TheaterController.currentState);
			Assert.Equal(new Vector3(0, 0, 2), theater.statsScreen.transform.position);
			// Avatars start at x 13.5 and 37 on the stats screen; after Home and 3.5 s they reach
			// about 3.579 and 52, and the stats screen has moved to x -32.3.
			Assert.Equal(13.5f, theater.player1.transform.localPosition.x, 2);
			Assert.Equal(37f, theater.player2.transform.localPosition.x, 2);

			Press("HomeButton");
			Assert.Equal(TheaterStatus.Home, TheaterController.currentState);
			Run(3.5f);
			Assert.Equal(3.579f, theater.player1.transform.localPosition.x, 2);
			Assert.Equal(52f, theater.player2.transform.localPosition.x, 2);
			Assert.Equal(-32.3f, theater.statsScreen.transform.position.x, 2);

			Press("FrontButton");
			Assert.Equal(TheaterStatus.Front, TheaterController.currentState);
			Run(2);
			Assert.Equal(-32f, theater.transform.position.x, 2);
			Press("HomeButton");

			// The first Customize tap only raises the hint and saves TheaterCustomizeHint; the
			// state stays Home until a second tap after dismissal.
			Press("CustomizeButton");
			Assert.True(Master.notifying);
			Assert.Equal(TheaterStatus.Home, TheaterController.currentState);
			Assert.Equal(1, PlayerPrefs.GetInt("TheaterCustomizeHint"));
			Assert.StartsWith("Change your look", Dismiss());
			Press("CustomizeButton");
			Assert.False(Master.notifying);
			Assert.Equal(TheaterStatus.CustomizeNoColor, TheaterController.currentState);
			Run(2);
			Assert.Equal(25.1f, theater.transform.position.y, 2);
			Press("ColorButton");
			Assert.Equal(TheaterStatus.CustomizeColor, TheaterController.currentState);

			// Stats pressed while customising returns to Home and copies the HairSelection written
			// here into PlayerManager.save[0].
			PlayerPrefs.SetInt("HairSelection", 2);
			Press("StatsButton");
			Assert.Equal(TheaterStatus.Home, TheaterController.currentState);
			Assert.Equal(2, PlayerManager.save[0]);
			Assert.Equal(2, PlayerPrefs.GetInt("HairSelection"));
			NoExceptions();
		}

		[Fact]
		public void TappingAPieceSwapsItToTheNextUnlockedVariantAndSavesIt()
		{
			// Only the wall has an unlock key set; one tap takes the wall to variant 1 and the
			// other pieces to variant 2.
			PlayerPrefs.SetInt("TheaterWall:TheaterWall1", 1);
			Open();
			Press("HomeButton");
			Run(1);
			var taps = new (string part, Vector3 at, int expected)[]
			{
				("TheaterWall", Piece("TheaterWall").position, 1),
				("TheaterFloor", Piece("TheaterFloor").position, 2),
				("Curtain", Piece("Curtain").position, 2),
				("Chairs", Piece("Chairs").position, 2),
			};
			foreach (var t in taps)
			{
				Tap(t.at.x, t.at.y);
				Run(0.1f);
				Assert.Equal(t.expected, PlayerPrefs.GetInt(t.part + "Selection"));
				// The shown sprite is named after the part plus the variant number.
				Assert.Equal(t.part + t.expected, Piece(t.part).GetComponent<SpriteRenderer>().sprite.name);
				Assert.True(TheaterController.customizing && Find<HighlightGlow>().GetComponent<SpriteRenderer>().color.a > 0.5f);
				Run(1);
			}
			// The stage wall was never tapped and stays at 0.
			Assert.Equal(0, PlayerPrefs.GetInt("StageWallSelection"));
			// A second tap on the curtain brings its selection back to 0.
			Tap(taps[2].at.x, taps[2].at.y);
			Run(0.1f);
			Assert.Equal(0, PlayerPrefs.GetInt("CurtainSelection"));

			Press("StatsButton");
			Run(1);
			// After Stats, tapping the curtain does not change it from 0.
			Tap(taps[2].at.x, taps[2].at.y);
			Run(0.1f);
			Assert.Equal(0, PlayerPrefs.GetInt("CurtainSelection"));
			NoExceptions();
		}

		static LedgerController Ledger() { return Find<LedgerController>(); }

		static void TapSong(string type)
		{
			var b = Hub.Songs.First(s => s.type == type);
			Tap(b.x, b.y);
			Run(0.2f);
		}

		[Fact]
		public void LedgerOpensItsWorldButtonsUnlockByTheirKeysReplayTheTextPageAndPlayTheSong()
		{
			// With only these two factory keys set, exactly Opening and Entracte are allowed on
			// the factory page.
			PlayerPrefs.SetInt("PackingPeanutFactoryFirstOpeningPlayed", 1);
			PlayerPrefs.SetInt("PackingPeanutFactoryPlayedOnce", 1);
			Open();
			Assert.Equal(LedgerState.Menu, LedgerController.currentState);
			Assert.Equal(-2.4f, Ledger().cover.transform.localPosition.x, 2);
			Assert.Null(GameObject.Find("DevOption"));

			// A tap at (0, 4) opens the world pages on the factory, the first world.
			Tap(0, 4);
			Run(0.5f);
			Assert.Equal(LedgerState.Worlds, LedgerController.currentState);
			Assert.Equal(0, Ledger().pieces.worlds.transform.localPosition.x);
			Assert.Equal("PackingPeanutFactory", Ledger().world.basic.worldNameVar);
			string[] open = { "Opening", "Entracte" };
			foreach (var s in Hub.Songs)
				Assert.Equal(open.Contains(s.type), GameObject.Find(s.type + "Button").GetComponent<TheaterSongLoader>().allowed);

			// A locked song raises a notice and starts no video.
			TapSong("Reprise");
			Assert.Equal("You haven't seen this part of the world yet!", Dismiss());
			Assert.False(LedgerController.videoPlaying);

			TapSong("Opening");
			Assert.True(LedgerController.videoPlaying);
			Assert.Equal("PackingPeanutFactoryFirstOpening", Ledger().loadedText.name.Replace("(Clone)", ""));
			Assert.True(RunUntil(() => !LedgerController.videoPlaying, 10));

			// Entracte toggles: the first tap plays the world's first music clip through the
			// AudioManager, the second tap stops it.
			TapSong("Entracte");
			Assert.True(LedgerController.songPlaying);
			Assert.Contains(AudioManager.instance.sounds, a => a.isPlaying && a.clip == Ledger().world.audio.music[0]);
			TapSong("Entracte");
			Assert.False(LedgerController.songPlaying);

			// A tap at (6, -10) pages forward to Museum, where Opening is locked; two taps at (-6,
			// -10) page backward and end on currentSelection 9.
			Tap(6, -10);
			Run(0.5f);
			Assert.Equal("Museum", Ledger().world.basic.worldNameVar);
			Assert.False(GameObject.Find("OpeningButton").GetComponent<TheaterSongLoader>().allowed);
			Tap(-6, -10);
			Run(0.5f);
			Tap(-6, -10);
			Run(0.5f);
			Assert.Equal(9, Ledger().currentSelection);
			NoExceptions();
		}

		[Fact]
		public void TheDevRequestPageOpensOnlyWithTheSaveSystem()
		{
			// SaveSystemAvailable must be set before Open for the tap at (0, -4) to open the dev
			// request page.
			PlayerPrefs.SetInt("SaveSystemAvailable", 1);
			Open();
			Tap(0, -4);
			Run(0.5f);
			Assert.Equal(LedgerState.DevRequests, LedgerController.currentState);
			Assert.Equal(0, Ledger().pieces.devRequests.transform.localPosition.x);
			Tap(-4, 8);
			Run(0.2f);
			Assert.Equal("DevRequest1", Ledger().loadedText.name.Replace("(Clone)", ""));
			NoExceptions();
		}

		[Fact]
		public void TheSoundtrackButtonOpensTheAlbumsAddress()
		{
			Open(1);
			Tap(Hub.SoundtrackX, Hub.ShowY);
			// The link is checked through the log line that the open call writes.
			Assert.Contains(Logs, l => l.StartsWith("Application.OpenURL https://play.spotify.com/album/"));
		}

		[Fact]
		public void TheLeaveButtonGoesHomeThenBackToTheMap()
		{
			Open();
			// Leave first switches the hub to Home, then loads the map within three seconds.
			Tap(Hub.LeaveX, Hub.ShowY);
			Assert.Equal(TheaterStatus.Home, TheaterController.currentState);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			NoExceptions();
		}

		[Fact]
		public void TheShowButtonStaysGreyUntilHighSchoolIsBeatenThenLoadsTheShow()
		{
			Open();
			// The button is grey and a tap only raises a notice until the HighSchool key is set;
			// after reloading the Theater it is no longer grey, and a tap sets Show, hides the
			// Home button and loads the show within a second.
			Assert.Equal(Color.gray, GameObject.Find("TheShowButton").GetComponent<SpriteRenderer>().color);
			Tap(Hub.ShowX, Hub.ShowY);
			Run(1);
			Assert.Equal("You need more people before you put on a show!", Dismiss().Replace("\n", " "));
			Assert.DoesNotContain("TheShow", Loads);

			PlayerPrefs.SetInt("HighSchool", 1);
			Load("Theater");
			Run(3);
			Assert.NotEqual(Color.gray, GameObject.Find("TheShowButton").GetComponent<SpriteRenderer>().color);
			Tap(Hub.ShowX, Hub.ShowY);
			Assert.Equal(TheaterStatus.Show, TheaterController.currentState);
			Assert.Equal(0, GameObject.Find("HomeButton").GetComponent<SpriteRenderer>().color.a);
			Assert.True(RunUntil(() => Loads.Contains("TheShow"), 1));
		}
	}
}
