/*
 * Helpers that move through the scenes as a player would. Parallel tests are disabled because
 * every helper acts on the shared Engine, scenes and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 从场景 0 开始, 像玩家那样进入各个场景
public static class Play
{
	public static void Start()
	{
		Engine.Reset();
		Scenes.Start();
	}

	// 闪屏 1 秒, 加载 0.1 秒, 然后是关卡 1
	public static void ToGame()
	{
		Start();
		Engine.Run(1.2f);
	}

	public static void Level(int level)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		SceneManager.LoadScene("Game");
		// 0.05 seconds lets the reloaded scene start.
		Engine.Run(0.05f);
	}

	public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	public static void Click(string name)
	{
		GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
		Engine.Run(0);
	}

	/// <summary>
	/// Counts only exact "activity: " + method lines.
	/// </summary>
	public static int Calls(string method) => Engine.Log.Count(line => line == "activity: " + method);
}
