/*
 * Tests of the unlock wheel scene. Enter loads GameStart and then UnlockWheel, and keeps the
 * UnlockWheelManager in a field for the asserts. Spin taps the lever. Notice returns the first
 * line of the open notification, or an empty string when Master.notifying is false. Tests follow
 * UnlockWheelManager.currentState and PlayerPrefs keys through a spin: payment, reels, result
 * card, notification, then Clear. Some tests call DetermineWinners or start Results directly, to
 * reach an outcome without spinning.
 */
using System.Linq;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UnlockWheelTests : GameTest
	{
		/// <summary>
		/// Set only by Enter, so each test calls Enter before using it.
		/// </summary>
		UnlockWheelManager manager;

		void Enter()
		{
			Load("GameStart");
			Run(0.1f);
			Load("UnlockWheel");
			Run(0.1f);
			manager = Find<UnlockWheelManager>();
		}

		static void Spin() { Tap(UnlockWheel.Lever.x, UnlockWheel.Lever.y); }

		/// <summary>
		/// Only lines[0] is read, and its newlines become spaces so the text compares on one line.
		/// </summary>
		static string Notice() { return Master.notifying ? Object.FindObjectOfType<NotificationManager>().GetComponent<TextManager>().lines[0].dialogue.Replace("\n", " ") : ""; }

		[Fact]
		public void TheFirstSpinIsPaidStopsItsReelsAndWinsAClothingItemWithTheDressingHint()
		{
			Enter();
			Assert.StartsWith("DylanWelcome", AudioManager.instance.cutscene.clip.name);
			int price = manager.price;
			// On a first visit the player holds exactly price + 1 coins, so the paid spin leaves
			// 1.
			Assert.InRange(price, 50, 150);
			Assert.Equal(price + 1, PlayerPrefs.GetInt("CurrencyNumber"));
			Spin();
			Assert.Equal(UnlockWheelStatus.Spinning, UnlockWheelManager.currentState);
			// The first reel settles on characterSprite while the third still differs, and the
			// third matches only once the notifier appears. This shows the reels stop in order.
			Assert.True(RunUntil(() => manager.slot1.sprite == manager.characterSprite, 3));
			Assert.Equal(1, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.NotEqual(manager.characterSprite, manager.slot3.sprite);
			Assert.True(RunUntil(() => manager.currentNotifier != null, 3));
			Assert.Equal(manager.characterSprite, manager.slot3.sprite);
			Run(0.1f);
			VariablePrefix won = manager.choices[0].GetComponent<VariablePrefix>();
			Assert.Equal(won.unlockText + "\n Unlocked!", manager.currentNotifier.GetComponent<UnlockThing>().unlock1Text.text);
			// The won item is saved as 1 under variablePrefix plus its name before the card is
			// tapped. FirstThingUnlocked turns 1 only after the tap, along with the dressing hint.
			Assert.Equal(1, PlayerPrefs.GetInt(won.variablePrefix + manager.choices[0].name));
			Assert.Equal(0, PlayerPrefs.GetInt("FirstThingUnlocked"));
			Tap(UnlockWheel.Card.x, UnlockWheel.Card.y);
			Run(0.1f);
			Assert.True(manager.currentNotifier == null);
			Assert.Equal(1, PlayerPrefs.GetInt("FirstThingUnlocked"));
			Assert.Equal("Go to the Theater or Title Screen to dress Peter!", Notice());
			Assert.Equal(UnlockWheelStatus.Notify, UnlockWheelManager.currentState);
			Object.FindObjectOfType<NotificationManager>().SendMessage("Clicked");
			Assert.True(RunUntil(() => UnlockWheelManager.currentState == UnlockWheelStatus.Clear, 3));
			// After this single win, 11 items remain locked.
			Assert.Equal(11, manager.lockedItems.Length);
			NoExceptions();
		}

		[Fact]
		public void DylansGreetingPlaysItsWholeLineOverTheMusic()
		{
			Enter();
			AudioSource line = AudioManager.instance.cutscene;
			Assert.StartsWith("DylanWelcome", line.clip.name);
			Assert.True(AudioManager.instance.song.isPlaying);
			// The clip is stopped 0.2 seconds short of its length. If it is still playing, the
			// running music did not cut the greeting off.
			Run(line.clip.length - 0.2f);
			Assert.True(line.isPlaying);
		}

		[Fact]
		public void StartedAsItsOwnWorldTheLeaveButtonGoesBackToTheMap()
		{
			// Booting straight into the wheel world makes it the current world before any scene
			// time passes.
			Host.Boot.Start(UnlockWheel.Name);
			Assert.Equal("UnlockWheel", Master.currentWorld.basic.worldNameVar);
			Run(0.5f);
			Tap(UnlockWheel.Leave.x, UnlockWheel.Leave.y);
			Assert.True(RunUntil(() => Loads.Contains("WorldSelect"), 3));
			NoExceptions();
		}

		[Fact]
		public void WithoutEnoughCoinsNothingIsPaid()
		{
			// FirstThingUnlocked marks a later visit, so the coin total is not the first-visit
			// price + 1.
			PlayerPrefs.SetInt("FirstThingUnlocked", 1);
			Enter();
			// One coin short of the price, so the spin is refused with a notice and no coins are
			// taken.
			PlayerPrefs.SetInt("CurrencyNumber", manager.price - 1);
			Spin();
			Assert.Equal("You need more coins first!", Notice());
			Assert.Equal(manager.price - 1, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(UnlockWheelStatus.Notify, UnlockWheelManager.currentState);
			Run(0.1f);
			Assert.NotEqual(UnlockWheelStatus.Spinning, UnlockWheelManager.currentState);
		}

		[Fact]
		public void ALossRaisesTheNextWinsChanceAndAWinResetsIt()
		{
			PlayerPrefs.SetInt("FirstThingUnlocked", 1);
			Enter();
			// The fixed seed makes the draws repeatable. The loop stops at the first loss
			// (winNumber 0), and the cap of 50 keeps it finite.
			Random.seed = 3;
			int spins = 0;
			do { manager.DetermineWinners(); spins++; } while (manager.winNumber > 0 && spins < 50);
			Assert.Equal("none", manager.winType);
			// One loss records PlayerUnlockSlotLosses as 1 and puts bombSprite among endSprites.
			Assert.Equal(1, PlayerPrefs.GetFloat("PlayerUnlockSlotLosses"));
			Assert.Contains(manager.bombSprite, manager.endSprites);
			// With 5 losses recorded, each of twenty draws wins. The count is reset after each
			// draw because a win clears it.
			PlayerPrefs.SetFloat("PlayerUnlockSlotLosses", 5);
			for (int i = 0; i < 20; i++)
			{
				manager.DetermineWinners();
				Assert.True(manager.winNumber > 0);
				PlayerPrefs.SetFloat("PlayerUnlockSlotLosses", 5);
			}
		}

		[Fact]
		public void TheCardShowsEachWonItemInTurnAndEndsAfterTheLast()
		{
			PlayerPrefs.SetInt("FirstThingUnlocked", 1);
			Enter();
			// Three locked items are chosen and Results is started directly, skipping the spin.
			manager.choices = manager.lockedItems.Take(3).ToArray();
			manager.StartCoroutine(manager.Results(3));
			Run(0.1f);
			UnlockThing card = manager.currentNotifier.GetComponent<UnlockThing>();
			// The card shows one item at a time, but all three are already saved as unlocked. Each
			// card tap moves to the next item, and the tap after the last closes the card, giving
			// Clear and nine locked items.
			Assert.True(card.unlock1Item.activeSelf && !card.unlock2Item.activeSelf && !card.unlock3Item.activeSelf);
			Assert.True(manager.choices.All(c => PlayerPrefs.GetInt(c.GetComponent<VariablePrefix>().variablePrefix + c.name) == 1));
			Tap(UnlockWheel.Card.x, UnlockWheel.Card.y);
			Assert.True(card.unlock2Item.activeSelf && !card.unlock1Item.activeSelf);
			Tap(UnlockWheel.Card.x, UnlockWheel.Card.y);
			Assert.True(card.unlock3Item.activeSelf);
			Tap(UnlockWheel.Card.x, UnlockWheel.Card.y);
			Run(0.1f);
			Assert.True(manager.currentNotifier == null);
			Assert.Equal(UnlockWheelStatus.Clear, UnlockWheelManager.currentState);
			Assert.Equal(9, manager.lockedItems.Length);
			NoExceptions();
		}
	}
}
