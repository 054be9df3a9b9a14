using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
	[Fact]
	public void SplashLeadsToTheLoaderThenToLevelOne()
	{
		Play.Start();
		Engine.Run(0.9f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Engine.Run(0.15f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("您", PlayerPrefs.GetString("PlayerName"));
		Engine.Run(0.2f);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("关卡 1", Play.Text("message"));
		Assert.Equal("您", Play.Text("player_name"));
	}
}
