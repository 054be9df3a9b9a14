/*
 * Forwards quit, game start and finish events, and ad requests to the Android activity's Java
 * methods. On Awake it reads a boolean from the activity's ContactUsControl method into the static
 * contactUsControl for other code to read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AndroidInterface : SingletonMonoBehaviour<AndroidInterface> {

	private AndroidJavaClass jc;
	private AndroidJavaObject jo;
	private Action onAdPlayed;
	public static bool contactUsControl;

	protected override void Awake()
	{
		base.Awake();
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        DontDestroyOnLoad(gameObject);
		ContactUsControl();
        //调用加载广告方法
        LoadAd();

    }
	
    void Update () {
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {//返回
            Quit();
        }
    }

	public void LoadAd()
	{
    }

	public void PlayBanner()
	{
	}

    #region  统计方法

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    { 
		jo.Call("GameStart");
    }

	/// <summary>
	/// 通关
	/// </summary>
	public void GameFinish()
    { 
		jo.Call("GameFinish");
    }
    #endregion

    public void PlayNative()
	{
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Quit()
	{
		jo.Call("Quit");
	}

	public void PlayAd(Action onAdPlayed)
	{
		this.onAdPlayed = onAdPlayed;
		jo.Call("PlayAd");
	}

	/// <summary>
	/// Runs the callback last passed to PlayAd; none is set until PlayAd has been called, and each
	/// call replaces the previous one.
	/// </summary>
	public void OnAdPlayed()
	{
		onAdPlayed();
	}

	/// <summary>
	/// 是否为应用宝渠道
	/// </summary>
	public void ContactUsControl()
	{
		contactUsControl = jo.Call<bool>("ContactUsControl");
	}

}
