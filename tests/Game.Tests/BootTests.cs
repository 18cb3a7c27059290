using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void FirstRunWritesTheSaveDefaultsPrintsTheCodeAndLoadsTheTitleScreen()
		{
			Load("GameStart");
			Run(0.1f);
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
			Assert.Equal(1, PlayerPrefs.GetInt("Music"));
			Assert.Equal(0, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal("PackingPeanutFactory", PlayerPrefs.GetString("LastWorldVisited"));
			Assert.Equal(0, PlayerPrefs.GetInt("TutorialFinished"));
			Assert.Equal(1, PlayerPrefs.GetInt("PackingPeanutFactory"));
			Assert.True(PlayerPrefs.HasKey("HighSchool") && PlayerPrefs.HasKey("FinaleEnd4Played"));
			Assert.True(PlayerPrefs.HasKey("CHEAT:SCHADENFREUDE") && PlayerPrefs.GetInt("CHEAT:SCHADENFREUDE") == 0);
			Assert.Contains("ABGDLZW", Logs);
			Assert.Equal("TitleScreen", Application.loadedLevelName);
			NoExceptions();
		}

		[Fact]
		public void ASecondRunKeepsWhatTheFirstSaved()
		{
			Load("GameStart");
			Run(0.1f);
			PlayerPrefs.SetInt("CurrencyNumber", 42);
			PlayerPrefs.SetInt("HighSchool", 1);
			Restart();
			Load("GameStart");
			Run(0.1f);
			Assert.Equal(42, PlayerPrefs.GetInt("CurrencyNumber"));
			Assert.Equal(1, PlayerPrefs.GetInt("HighSchool"));
			Assert.Equal("TitleScreen", Application.loadedLevelName);
		}
	}
}
