public class GameDB : SingletonMonoBehaviour<GameDB>
{
	// 0 号是普通炸弹, 1 到 3 号可作为奖励
	public Bullet[] bullets;
}
