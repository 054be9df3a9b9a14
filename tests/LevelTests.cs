/*
 * Drives the Game scene through rounds, level changes, rewards and score bars. FirstShot sets one
 * damage for every bullet in GameDB, waits for the first round and taps to fire. WinLevel uses the
 * building's maxScore as that damage, so a single shot clears the building. Tests enter level 1
 * through Play.ToGame and change levels with Play.Level, which writes CurrentLevel and reloads the
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Looks up the PlayerScore on a named bar: "player", "enemy" or "topScore".
	/// </summary>
	private static PlayerScore Bar(string name) => GameObject.Find(name).GetComponent<PlayerScore>();

	// 所有炸弹同样伤害, 等到第一回合, 玩家开一炮
	private static void FirstShot(int damage)
	{
		foreach (var bullet in GameDB.Instance.bullets)
		{
			bullet.damage = damage;
		}
		Engine.Run(1);
		Input.Tap(new Vector3(540, 1500, 0));
		Engine.Run(0.6f);
	}

	// 一炮打完整栋楼
	public static void WinLevel()
	{
		FirstShot(Object.FindObjectOfType<Building>().maxScore);
		Engine.Run(2.5f);
	}

	[Fact]
	public void LevelPlaysToItsEndAndOnToTheNext()
	{
		Play.ToGame();
		// A tap before the first round starts fires nothing, so no "bomb" exists.
		Input.Tap(new Vector3(540, 1500, 0));
		Engine.Run(0.1f);
		Assert.Null(GameObject.Find("bomb"));

		// 350 分两炮打完: 最后一击是对手的, 奖励 50 让对手赢
		FirstShot(175);
		Assert.Equal("您的回合", Play.Text("message"));
		// The topScore bar counts everything destroyed, so it matches the player's 175 here.
		Assert.Equal(175, Bar("player").GetScore);
		Assert.Equal(175, Bar("topScore").GetScore);
		Engine.Run(0.5f);
		Assert.Equal(Play.Text("enemy_name") + "的回合", Play.Text("message"));
		Input.Tap(new Vector3(540, 1500, 0));
		Engine.Run(4);
		Assert.Equal(175, Bar("player").GetScore);
		// The enemy's 175 plus the 50 bonus gives 225, which beats 175 while the total stays
		// 350/350.
		Assert.Equal(225, Bar("enemy").GetScore);
		Assert.Equal("350/350", Play.Text("topScore_score"));
		Assert.Equal("失败了", Play.Text("message"));
		Assert.Equal(Play.Text("enemy_name") + " 胜利", Play.Text("winsText"));
		// After this loss CurrentLevel reads 0, while the win below stores 2.
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
		Play.Click("retrybtn");
		Engine.Run(0.1f);
		Assert.Equal("关卡 1", Play.Text("message"));

		WinLevel();
		Assert.Equal("完美胜利", Play.Text("message"));
		Assert.Equal("您 胜利", Play.Text("winsText"));
		// A one-shot win gives all three stars.
		Assert.Equal("★★★", Play.Text("stars"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Play.Click("nextbtn");
		Engine.Run(0.1f);
		Assert.Equal("关卡 2", Play.Text("message"));
		Assert.Equal("2", Play.Text("toplevel"));
	}

	[Fact]
	public void EachBuildingOncePerPassAndEnvironmentEveryThreeLevels()
	{
		Play.ToGame();
		var picks = new List<string>();
		for (int level = 1; level <= 10; level++)
		{
			Play.Level(level);
			var building = Object.FindObjectOfType<Building>();
			var environment = Object.FindObjectOfType<Enviroment>();
			picks.Add(building.name);
			// Integer division picks the environment: levels 1–2 give env0, levels 3–5 give env1,
			// and levels 9–10 give env3.
			Assert.Equal("env" + level / 3 % 4, environment.name);
			Assert.Equal(environment.lightValue, Object.FindObjectOfType<Light>().intensity);
			// The building's second renderer shares the environment's second material.
			Assert.Same(environment.GetEnvMaterials()[1], building.GetComponentsInChildren<Renderer>()[1].sharedMaterial);
		}
		// Each block of five levels uses five different buildings, and the two blocks come in
		// different orders.
		Assert.Equal(5, picks.Take(5).Distinct().Count());
		Assert.Equal(5, picks.Skip(5).Distinct().Count());
		Assert.NotEqual(picks.Take(5), picks.Skip(5));
		// Reloading level 7 gives back the same building, picks[6].
		Play.Level(7);
		Assert.Equal(picks[6], Object.FindObjectOfType<Building>().name);
	}

	[Fact]
	public void StarsRewardsAndBulletsFollowTheLevel()
	{
		Play.ToGame();
		var bullets = GameDB.Instance.bullets;
		var rewards = GameManager.Instance.GetRewards();
		Assert.Equal(1, GameManager.Instance.GetNumStarsToUnlock());
		// At level 1, the bullets after the first give fixed rewards of 4, 2 and 1.
		Assert.Equal(new[] { 4, 2, 1 }, bullets.Skip(1).Select(b => rewards[b]));
		// In 300 draws, exactly three bullets come up, and the first bullet never does.
		var drawn = Enumerable.Range(0, 300).Select(_ => GameManager.Instance.GetRandomBullet()).Distinct().ToList();
		Assert.Equal(3, drawn.Count);
		Assert.DoesNotContain(bullets[0], drawn);

		Play.Level(9);
		bullets = GameDB.Instance.bullets;
		Assert.Equal(7, GameManager.Instance.GetNumStarsToUnlock());
		// At level 9 the rewards are random, so 50 rounds check that each stays in its range and
		// that the keys keep bullet order.
		for (int i = 0; i < 50; i++)
		{
			rewards = GameManager.Instance.GetRewards();
			Assert.Equal(bullets.Skip(1), rewards.Keys);
			Assert.InRange(rewards[bullets[1]], 2, 4);
			Assert.InRange(rewards[bullets[2]], 1, 2);
			Assert.InRange(rewards[bullets[3]], 0, 1);
		}
		Play.Level(10);
		Assert.Equal(10, GameManager.Instance.GetNumStarsToUnlock());
	}

	[Fact]
	public void ScoreBarCatchesUpAndPopupIsClampedToTheRoomLeft()
	{
		Play.ToGame();
		Bar("player").AddScore(100);
		Assert.Equal("+100", Play.Text("player_add"));
		Engine.Run(1.5f);
		Assert.Equal("100/350", Play.Text("player_score"));
		Assert.Equal("100/350", Play.Text("topScore_score"));
		// At 100 of 350, adding 300 shows +250, only the room left.
		Bar("player").AddScore(300);
		Assert.Equal("+250", Play.Text("player_add"));
		Engine.Run(1.5f);
		Assert.Equal("350/350", Play.Text("player_score"));
	}
}
