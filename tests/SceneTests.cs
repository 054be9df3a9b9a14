/*
 * Follows the splash, loader and game scenes by build index, and checks the name entry, the
 * channel-dependent menu, the guide and the confetti. ScreenTests types into a TMP input field,
 * presses buttons through Play.Click, and sends channels to AdManager before reloading level 1.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
	[Fact]
	public void SplashLeadsToTheLoaderThenToLevelOne()
	{
		Play.Start();
		// The splash leaves scene 0 between 0.9 and 1.05 seconds.
		Engine.Run(0.9f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Engine.Run(0.15f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		// The loader stores the default player name when it opens.
		Assert.Equal("您", PlayerPrefs.GetString("PlayerName"));
		// The game scene is active by 1.25 seconds.
		Engine.Run(0.2f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("关卡 1", Play.Text("message"));
		Assert.Equal("您", Play.Text("player_name"));
	}
}

public class ScreenTests
{
	private static void Type(string name, string text) => GameObject.Find(name).GetComponent<TMP_InputField>().text = text;

	[Fact]
	public void ShortNameFlashesTheErrorAndALongOneIsSaved()
	{
		Play.Start();
		Engine.Run(1.05f);
		// A two-character name makes the error text visible and leaves the saved name unchanged,
		// while a three-character name is saved.
		Type("playername", "ab");
		Play.Click("playbtn");
		Engine.Run(0.05f);
		Assert.True(GameObject.Find("error").GetComponent<Text>().color.a > 0);
		Assert.Equal("您", PlayerPrefs.GetString("PlayerName"));
		Type("playername", "小明明");
		Play.Click("playbtn");
		Engine.Run(0.2f);
		Assert.Equal("小明明", Play.Text("player_name"));
	}

	[Fact]
	public void MenuFollowsTheChannelAndItsButtonsOpenTheirPages()
	{
		Play.ToGame();
		var names = new[] { "contactus", "privacybtn", "moregamesbtn" };
		// Each channel string maps to its own set of visible buttons: "1" shows none and "2" shows
		// all three.
		foreach (var (channel, shown) in new[] { ("0", "contactus"), ("1", ""), ("3", "contactus privacybtn"), ("2", "contactus privacybtn moregamesbtn") })
		{
			GameObject.Find("AdManager").SendMessage("GetChannel", channel);
			// Reloading rebuilds the menu for the new channel.
			Play.Level(1);
			Assert.Equal(shown, string.Join(" ", names.Where(name => GameObject.Find(name))));
		}
		// Channel "2" is still set, so all three buttons exist. Confirm closes the privacy page,
		// and the button opens it again.
		Play.Click("privacybtn");
		Play.Click("confirmbtn");
		Assert.Null(GameObject.Find("confirmbtn"));
		Play.Click("privacybtn");
		Assert.NotNull(GameObject.Find("confirmbtn"));
		// More games reaches the activity once, and the two link buttons log two different url
		// lines.
		Play.Click("moregamesbtn");
		Play.Click("ppbtn");
		Play.Click("crdbtn");
		Assert.Equal(1, Play.Calls("MoreGames"));
		Assert.Equal(2, Engine.Log.Where(line => line.StartsWith("url: https://www.studio.example")).Distinct().Count());
	}

	[Fact]
	public void GuideHidesOnceThePlayerHasShot()
	{
		Play.ToGame();
		// The guide shows in the first round, and after one shot it stays hidden across a reload.
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("guide"));
		Input.Tap(new Vector3(540, 1500, 0));
		Engine.Run(0.1f);
		Play.Level(1);
		Assert.Null(GameObject.Find("guide"));
	}

	[Fact]
	public void ConfettiIsGoneItsDelayAfterAWin()
	{
		Play.ToGame();
		LevelTests.WinLevel();
		// The confetti appears after the win and is gone within 3 seconds.
		Assert.NotNull(GameObject.Find("confetti"));
		Engine.Run(3);
		Assert.Null(GameObject.Find("confetti"));
	}
}
