/*
 * Start registers the scene builders in index order, Splash 0, Loader 1 and Game 2, plus the
 * prefab builder, then loads scene 0. Each builder runs inside the engine's flush with waking held
 * off, so AddComponent calls no Awake. When the builder returns, the active roots and their active
 * children are woken, and by then every field set here is in place. Fields are assigned by name
 * through reflection, which reaches private serialized fields too.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 宿主: 像引擎和编辑器那样搭建三个场景和隐私面板预制体, 并设置检视面板字段
public static class Scenes
{
	public static void Start()
	{
		Engine.AddScene("Splash", SplashScene);
		Engine.AddScene("Loader", LoaderScene);
		Engine.AddScene("Game", GameScene);
		Engine.AddPrefab("prefab_ui_privacypanel", PrivacyPanel);
		// This only marks scene 0 as pending; the Run(0) after it flushes, which builds and wakes
		// the scene without running a frame.
		SceneManager.LoadScene(0);
		Engine.Run(0);
	}

	private static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent);
		gameObject.SetActive(active);
		return gameObject;
	}

	/// <summary>
	/// Fields come as name, value pairs, so Set(bar, "score", slider, "name", text) sets two;
	/// GetField searches the runtime type, and a name it cannot find gives null and a
	/// NullReferenceException.
	/// </summary>
	private static T Set<T>(T target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
		}
		return target;
	}

	/// <summary>
	/// The fields are set right after AddComponent; during a scene build that wakes nothing, so
	/// Awake later sees these values.
	/// </summary>
	private static T Add<T>(string name, Transform parent, params object[] fields) where T : Component, new()
	{
		return Set(Make(name, parent).AddComponent<T>(), fields);
	}

	private static void AddButton(string name, Transform parent, Action onClick)
	{
		Add<Button>(name, parent).onClick.AddListener(onClick);
	}

	private static void SplashScene()
	{
		Add<Splash>("Splash", null);
		Add<AdManager>("AdManager", null);
		Add<AndroidInterface>("AndroidInterface", null);
	}

	private static void LoaderScene()
	{
		var canvas = Add<Canvas>("Canvas", null).transform;
		var loader = canvas.gameObject.AddComponent<Loader>();
		loader.playerName = Add<TMP_InputField>("playername", canvas);
		loader.errorColor = new Color(1, 0.2f, 0.2f);
		// Alpha 0 makes the error text invisible, and Program's screen listing skips it while
		// alpha stays 0.
		loader.error = Add<TextMeshProUGUI>("error", canvas, "text", "名字至少需要3个字", "color", new Color(1, 0.2f, 0.2f, 0));
		loader.slider = Add<Slider>("slider", canvas);
		loader.slider.gameObject.SetActive(false);
		AddButton("playbtn", canvas, loader.OnButtonPressed);
	}

	private static void GameScene()
	{
		Add<Camera>("Main Camera", null);
		var manager = Add<GameManager>("GameManager", null);
		manager.audio = manager.gameObject.AddComponent<AudioSource>();
		var bullets = new Bullet[4];
		for (int i = 0; i < bullets.Length; i++)
		{
			bullets[i] = ScriptableObject.CreateInstance<Bullet>();
			// Damage is 20, 60, 100 and 140 for indices 0 to 3.
			bullets[i].damage = 20 + 40 * i;
		}
		Add<GameDB>("GameDB", null, "bullets", bullets);
		var shoot = Add<Shoot>("Shoot", null);
		// Each bomb starts at this position and flies to its target.
		shoot.transform.position = new Vector3(0, -6, 0);
		var envSpawn = Make("envSpawn").transform;
		for (int i = 0; i < 4; i++)
		{
			// Light values are 1, 0.8, 0.6 and 0.4 and fog red runs 0 to 0.6 in steps of 0.2, with
			// two materials each. Inactive objects are passed over by the wake after the build
			// until SetActive(true) wakes them.
			Add<Enviroment>("env" + i, envSpawn, "lightValue", 1 - 0.2f * i, "_fogColor", new Color(0.2f * i, 0.5f, 0.8f), "_materials", new[] { new Material(), new Material() }).gameObject.SetActive(false);
		}
		var buildingSpawn = Make("buildingSpawn").transform;
		for (int i = 0; i < 5; i++)
		{
			// maxScore rises by 70: 350, 420, 490, 560 and 630, all at (0, 3, 0).
			var building = Add<Building>("building" + i, buildingSpawn, "maxScore", 350 + 70 * i);
			building.transform.position = new Vector3(0, 3, 0);
			for (int j = 0; j < 3; j++)
			{
				Add<Renderer>("part" + j, building.transform);
			}
			building.gameObject.SetActive(false);
		}

		var canvas = Add<Canvas>("Canvas", null).transform;
		var confetti = Add<Text>("confetti", canvas, "text", "🎉 彩带 🎉").gameObject;
		confetti.AddComponent<AutoDestroy>().delayTime = 3;
		confetti.SetActive(false);
		// The top bar is built first with no top of its own, so the player and enemy bars can
		// point at it.
		var top = Bar("topScore", canvas, null);
		var victory = Add<Victory>("victory", canvas);
		// Both panels start hidden under the Victory object; Win or Lose shows one.
		var winPanel = Make("winpanel", victory.transform, false);
		var losePanel = Make("losepanel", victory.transform, false);
		Set(victory, "_winPanel", winPanel, "_losePanel", losePanel, "_stars", Add<Text>("stars", winPanel.transform));
		AddButton("nextbtn", winPanel.transform, manager.LoadNext);
		AddButton("retrybtn", losePanel.transform, manager.ReloadScene);
		var clip = new AudioClip();
		// Each name must match a field GameManager declares, or a public inherited one, or Set
		// throws.
		Set(manager, "light", Add<Light>("Light", null), "shoot", shoot, "yourColor", new Color(0.2f, 0.6f, 1), "enemyColor", new Color(1, 0.3f, 0.2f),
			"loading", Add<Text>("loading", canvas, "text", "加载中…").gameObject, "confetti", confetti, "message", Add<Text>("message", canvas), "img", Add<Image>("img", canvas),
			"toplevel", Add<TextMeshProUGUI>("toplevel", canvas), "topNextLevel", Add<TextMeshProUGUI>("topNextLevel", canvas), "winsText", Add<TextMeshProUGUI>("winsText", canvas),
			"player", Bar("player", canvas, top), "enemy", Bar("enemy", canvas, top), "topScore", top, "win", victory,
			"buildingSpawn", buildingSpawn, "envSpawn", envSpawn, "winSound", clip, "loseLose", clip, "start", clip, "turnChange", clip);
		Add<Text>("guide", canvas, "text", "点击屏幕发射炸弹").gameObject.AddComponent<Guide>();
		var menu = Add<Menu>("menu", canvas).transform;
		Add<Button>("contactus", menu);
		Add<Button>("privacybtn", menu);
		Add<Button>("moregamesbtn", menu);
		var openUrl = Add<OpenUrl>("openurl", canvas);
		AddButton("ppbtn", openUrl.transform, openUrl.OpenPP);
		AddButton("crdbtn", openUrl.transform, openUrl.OpenCrd);
	}

	// 分数条: 名字, 分数, 加分弹出和奖励文字
	private static PlayerScore Bar(string name, Transform canvas, PlayerScore top)
	{
		var bar = Add<PlayerScore>(name, canvas, "topScore", top);
		return Set(bar, "score", bar.gameObject.AddComponent<Slider>(), "name", Add<Text>(name + "_name", bar.transform), "scoreText", Add<TextMeshProUGUI>(name + "_score", bar.transform),
			"scoreAddText", Add<TextMeshProUGUI>(name + "_add", bar.transform), "bonusText", Add<Text>(name + "_bonus", bar.transform));
	}

	private static GameObject PrivacyPanel()
	{
		// Engine.Prefab builds this in prefab mode, so these objects stay out of the scene list
		// until Instantiate copies them.
		var panel = Add<Canvas>("prefab_ui_privacypanel", null).gameObject;
		panel.AddComponent<PrivacyView>();
		var popup = Make("popup", panel.transform).transform;
		Add<Text>("text", Make("viewport", Make("scrollview", popup).transform).transform, "text", "隐私政策: 本游戏只在本机保存关卡进度和玩家名字。");
		Add<Button>("confirmbtn", popup);
		return panel;
	}
}
