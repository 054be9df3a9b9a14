/*
 * Absorbs damage up to maxScore, credits it to the active player, and spreads environment
 * materials over its renderers.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
	public int maxScore;
	private int _score;

	// 全部 maxScore 被打完即为摧毁
	public bool IsDestroyed => _score >= maxScore;

	public void SetEnvMaterial(Material[] materials)
	{
		// 建筑此时还未激活, 所以包括未激活的子物体
		var renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = materials[i % materials.Length];
		}
	}

	public void Hit(int damage)
	{
		// Damage is capped at what remains: with maxScore 350 and 340 taken, damage 60 adds 10.
		var score = Mathf.Min(damage, maxScore - _score);
		_score += score;
		GameManager.Instance.activePlayer.AddScore(score);
	}
}
