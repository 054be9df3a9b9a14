/*
 * On Explode the bomb records its position, raises Exploded, damages an active Building and
 * removes itself.
 */
using System;
using UnityEngine;

public class BombTrigger : MonoBehaviour
{
	public static Action Exploded;
	public static Vector3 collisionPoint;

	public Bullet bullet;

	public void Explode()
	{
		collisionPoint = transform.position;
		// 先通知 GameManager, activePlayer 就是开炮的一方
		Exploded?.Invoke();
		FindObjectOfType<Building>().Hit(bullet.damage);
		Destroy(gameObject);
	}
}
