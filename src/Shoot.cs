/*
 * Fires one bomb per turn while the game is playing. On the player's turn a released tap aims at
 * the tapped world point; otherwise, after _enemyDelay seconds of scaled time, it aims at an
 * active Building. A change of interactable starts a new turn and re-arms the shot. Each bomb
 * moves from here to its target over _flightTime and explodes on arrival.
 */
using DG.Tweening;
using UnityEngine;

public class Shoot : MonoBehaviour
{
	// true: 玩家的回合
	public bool interactable;
	// GameManager 结束时恢复的时间缩放
	public float time = 1;

	[SerializeField] private float _flightTime = 0.5f;
	[SerializeField] private float _enemyDelay = 1f;
	private bool _turn;
	private bool _fired;
	private float _waited;

	public void Init(bool playerFirst)
	{
		_turn = playerFirst;
		_fired = false;
		_waited = 0;
	}

	void Update()
	{
		if (!GameManager.Instance.IsPlaying)
			return;

		// interactable 变化即是新的回合, 每回合只能开一炮
		if (_turn != interactable)
			Init(interactable);

		if (_fired)
			return;

		if (interactable)
		{
			if (Input.GetMouseButtonUp(0))
			{
				PlayerPrefs.SetInt("guide", 1);
				Fire(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
		}
		else if ((_waited += Time.deltaTime) >= _enemyDelay)
		{
			Fire(FindObjectOfType<Building>().transform.position);
		}
	}

	private void Fire(Vector3 target)
	{
		_fired = true;
		var bomb = new GameObject("bomb").AddComponent<BombTrigger>();
		bomb.bullet = GameManager.Instance.GetRandomBullet();
		bomb.transform.position = transform.position;
		bomb.transform.DOMove(target, _flightTime).OnComplete(bomb.Explode);
	}
}
