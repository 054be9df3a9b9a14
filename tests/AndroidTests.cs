/*
 * Checks the ad and Android bridge by starting from scene 0 with Play.Start, advancing simulated
 * time with Engine.Run, sending activity callbacks through SendMessage to the AdManager and
 * AndroidInterface objects, and counting the "activity:" lines in Engine.Log through Play.Calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AndroidTests
{
	[Fact]
	public void BannerRepeatsWhileNoneIsOpenAndInterstitialWaitsTenSeconds()
	{
		Play.Start();
		var ads = GameObject.Find("AdManager");
		// The first banner comes between 2.9 and 3.1 seconds after start, and another follows 15
		// seconds later.
		Engine.Run(2.9f);
		Assert.Equal(0, Play.Calls("PlayBanner"));
		Engine.Run(0.2f);
		Assert.Equal(1, Play.Calls("PlayBanner"));
		Engine.Run(15);
		Assert.Equal(2, Play.Calls("PlayBanner"));
		// While a banner is open, 30 seconds pass without a new one.
		ads.SendMessage("OnBannerPlayed");
		Engine.Run(30);
		Assert.Equal(2, Play.Calls("PlayBanner"));
		ads.SendMessage("OnBannerClosed");
		// After the close, the next banner waits 15 seconds: none at 14.9, one by 15.1.
		Engine.Run(14.9f);
		Assert.Equal(2, Play.Calls("PlayBanner"));
		Engine.Run(0.2f);
		Assert.Equal(3, Play.Calls("PlayBanner"));

		// Only the first call plays; after the close, calls at 0 and 9.9 seconds are refused, and
		// one at 10.1 plays.
		AdManager.Instance.PlayNative1();
		ads.SendMessage("OnNative1Closed");
		AdManager.Instance.PlayNative1();
		Engine.Run(9.9f);
		AdManager.Instance.PlayNative1();
		Assert.Equal(1, Play.Calls("PlayNative1"));
		Engine.Run(0.2f);
		AdManager.Instance.PlayNative1();
		Assert.Equal(2, Play.Calls("PlayNative1"));
	}

	[Fact]
	public void CallbacksRunOnTheActivityMessagesAndTheChannelIsParsed()
	{
		Play.Start();
		bool rewarded = false, played = false;
		// Both callbacks are held until their matching played message arrives.
		AdManager.Instance.PlayRewardVideo(() => rewarded = true);
		AndroidInterface.Instance.PlayAd(() => played = true);
		Assert.False(rewarded || played);
		GameObject.Find("AdManager").SendMessage("OnRewardVideoPlayed");
		GameObject.Find("AndroidInterface").SendMessage("OnAdPlayed");
		Assert.True(rewarded && played);
		Assert.Equal(1, Play.Calls("PlayRewardVideo"));
		Assert.Equal(1, Play.Calls("PlayAd"));
		GameObject.Find("AdManager").SendMessage("GetChannel", "2");
		Assert.Equal(ChannelType.ChannelType_Oppo, AdManager.Instance.CurrentChannel);
	}

	[Fact]
	public void QuitKeysAndAnalyticsReachTheActivity()
	{
		Play.Start();
		Assert.Equal(1, Play.Calls("ContactUsControl"));
		// Each key gets its own Engine.Step, and 2 keys times 2 objects gives 4 Quit calls.
		Input.Press(KeyCode.Escape);
		Engine.Step();
		Input.Press(KeyCode.Backspace);
		Engine.Step();
		// AdManager 和 AndroidInterface 都在按键时退出
		Assert.Equal(4, Play.Calls("Quit"));
		AndroidInterface.Instance.GameStart();
		AndroidInterface.Instance.GameFinish();
		Assert.Equal(new[] { "activity: GameStart", "activity: GameFinish" }, Engine.Log.TakeLast(2));
	}
}
