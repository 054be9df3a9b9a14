/*
 * Bridges the game to the Android activity: requests go out as named Java methods on the current
 * activity, and results come back through the public On… methods. A banner is requested 3 seconds
 * after Awake and retried every 15 seconds until OnBannerPlayed reports it shown; OnBannerClosed
 * restarts that cycle. PlayNative1 requests are blocked for 10 seconds after OnNative1Closed.
 * PlayRewardVideo stores a callback, and OnRewardVideoPlayed runs it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager> {

	private AndroidJavaClass jc;
	private AndroidJavaObject jo;
	private Action onAdPlayed;

	public ChannelType CurrentChannel = ChannelType.ChannelType_Nothing;

	/// <summary>
	/// 切换横幅间隔
	/// </summary>
	private float switchBannerTime = 15.0f;
	private bool switchBannerStart;
	private float switchBannerTimer;
	private bool bannerIsOpened;
		
	/// <summary>
	/// 切换插屏间隔
	/// </summary>
	private float switchNative1Time = 10.0f;
	private bool switchNative1Start;
	private float switchNative1Timer;
	private bool native1Block;

	protected override void Awake()
	{
		base.Awake();
        DontDestroyOnLoad(gameObject);
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		StartCoroutine(InitAd());
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {//返回
            Quit();
        }

		if (switchBannerStart && Time.time - switchBannerTimer >= switchBannerTime)
		{
			switchBannerTimer = Time.time;
			PlayBanner();
		}

        if (switchNative1Start && Time.time - switchNative1Timer >= switchNative1Time)
        {
	        native1Block = false;
        }
    }

    public IEnumerator InitAd()
    {
	    yield return new WaitForSeconds(3.0f);
	    PlayBanner();
	    switchBannerStart = true;
	    switchBannerTimer = Time.time;
    }

	public void GetChannel(string channel)
	{
		// Expects a numeric string; int.Parse throws on anything else, and the number is cast to
		// ChannelType without a range check.
		CurrentChannel = (ChannelType)int.Parse(channel);
	}

	/// <summary>
	/// 退出游戏
	/// </summary>
	public void Quit()
	{
		jo.Call("Quit");
	}

	/// <summary>
	/// 显示Banner广告
	/// </summary>
	public void PlayBanner()
	{
		if (!bannerIsOpened)
        {
	        jo.Call("PlayBanner");
        }
	}

	public void OnBannerPlayed()
	{
		switchBannerStart = false;
		bannerIsOpened = true;
	}

	/// <summary>
	/// Banner被玩家关闭
	/// </summary>
	public void OnBannerClosed()
	{
		switchBannerStart = true;
		switchBannerTimer = Time.time;
		bannerIsOpened = false;
	}
    
	/// <summary>
	/// 显示插屏广告
	/// </summary>
	public void PlayNative1()
	{
		// native1Block starts false, so the first request goes through; Update clears it 10
		// seconds after a close.
		if (!native1Block)
			jo.Call("PlayNative1");
	}

	public void OnNative1Played()
	{
		switchNative1Start = false;
	}

	public void OnNative1Closed()
	{
		switchNative1Start = true;
		switchNative1Timer = Time.time;
        native1Block = true;
    }

	public void PlayRewardVideo(Action onAdPlayed)
	{
		// Only one callback is held; a later call replaces an earlier one that has not yet fired.
		this.onAdPlayed = onAdPlayed;
		jo.Call("PlayRewardVideo");
	}

	public void OnRewardVideoPlayed()
	{
		// Throws if PlayRewardVideo has not stored a callback first.
		onAdPlayed();
	}

	public void MoreGames()
	{
		jo.Call("MoreGames");
	}
}
