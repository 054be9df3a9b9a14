/*
 * Shows one side's score as a slider with a count and a floating "+N" popup. AddScore raises
 * currentScore at once and queues the same amount in scoreAdd. The ScoreUpdate coroutine started
 * in Start drains that queue into the slider over several frames. The popup is placed at
 * BombTrigger.collisionPoint on the first add of each burst, and a linked topScore bar receives
 * the same points.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScore : MonoBehaviour
{
    [SerializeField] private Slider score;
    [SerializeField] private PlayerScore topScore;
    [SerializeField] private Text name;
    [SerializeField] private TextMeshProUGUI scoreText, scoreAddText;
    [SerializeField] private Text bonusText;
    [SerializeField] private float speed = 10;
		
    /// <summary>
    /// currentScore holds the full total at once; scoreAdd holds the part not yet animated into the
    /// slider.
    /// </summary>
    private int currentScore;
	private float scoreAdd;
	private bool _tweening;
	private bool _tweeningBonus;
	private Camera _cam;
	[SerializeField] private Canvas _canvas;

	public int GetScore => currentScore;

    void Start()
    {
        StartCoroutine(ScoreUpdate());
		_cam = Camera.main;
		// Moved under the root canvas so its anchored position can be set from a screen point.
		scoreAddText.transform.SetParent(transform.root);
		_canvas = transform.root.GetComponent<Canvas>();
	}

    public void SetName(string _name)
    {
        name.text = _name;
    }

    public string GetName()
    {
        return name.text;
    }
    
    public void SetScore(int maxScore)
    {
        currentScore = 0;
    	score.minValue = 0;
        score.value = 0;
        score.maxValue = maxScore;
		scoreText.text = string.Format("{0}/{1}", (int)score.value, (int)score.maxValue);
		scoreAddText.text = "";
		bonusText.text = "";
    }

    public void AddScore(int _score, string bonus = "")
    {
        scoreAdd += _score;
		currentScore += _score;
		// Shows the pending amount clamped to the room left on the bar: with max 700, value 650
		// and 100 pending, it reads +50.
		scoreAddText.text = scoreAdd > 0 ? string.Format("+{0}", Mathf.Clamp((int)scoreAdd, 0, (int)score.maxValue - (int)score.value)) : "";

		// _tweening stays set until ScoreUpdate clears it 0.7 s after pending points appear, so
		// later hits in that window neither move nor punch the popup.
		if (!_tweening)
		{
			scoreAddText.transform.DOPunchScale(Vector3.one * 0.1f, 0.6f, 10);
			_tweening = true;
			Vector3 pointerPos = _cam.WorldToScreenPoint(BombTrigger.collisionPoint);
			scoreAddText.GetComponent<RectTransform>().anchoredPosition = pointerPos / _canvas.scaleFactor;
        }
		
		if (!string.IsNullOrEmpty(bonus) && !_tweeningBonus)
		{
			bonusText.transform.DOPunchScale(Vector3.one * 0.1f, 0.6f, 10);
			bonusText.text = bonus ;
			_tweeningBonus = true ;
		}

		if (topScore)
		{
			// The bonus text is not forwarded to the linked bar.
			topScore.AddScore(_score);
		}
	}

    private IEnumerator ScoreUpdate()
    {
        while (true)
        {
	        if (scoreAdd > 0)
	        {
		        yield return new WaitForSeconds(0.7f);
		        _tweening = false;
				_tweeningBonus = false;
		        scoreAddText.transform.localScale = Vector3.one;	
				bonusText.transform.localScale = Vector3.one;
				bonusText.text = "";
			}
			
            while (scoreAdd > 0)
            {
                // Fills speed × maxValue per second. With speed 10 and max 700 at 60 fps, that is
                // about 117 per frame, and never more than is left to add.
                var fixedSpeed = Mathf.Min(Time.deltaTime * speed * score.maxValue, scoreAdd);
                score.value += fixedSpeed;
                scoreAdd -= fixedSpeed;
                scoreAddText.text = scoreAdd > 0 ? string.Format("+{0}", Mathf.Clamp((int)scoreAdd, 0, (int)score.maxValue - (int)score.value)) : "";
                scoreText.text = string.Format("{0}/{1}", (int)score.value, (int)score.maxValue);
	            yield return null;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
