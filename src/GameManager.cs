/*
 * Runs one level of a two-sided shooting match in a single scene. Start reads the saved level,
 * activates an environment and a building, sizes both score bars to the building's total, and
 * picks who shoots first. WinCheck polls until every building reports destroyed, gives the active
 * side a final bonus, decides the winner, saves the next level on a win and shows the result.
 * Turns alternate through SwitchTurn, which is registered on BombTrigger.Exploded. FixedUpdate
 * steps physics by hand while IsPhysics is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static bool firstTime = true;
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
    /// </summary>
    public static GameManager Instance;

    [SerializeField] private Building testBuilding;
    [SerializeField] private Enviroment testEnv;
    [SerializeField] private Light light;
    [SerializeField] private Shoot shoot;
    [SerializeField] private Color yourColor, enemyColor;
    [SerializeField] private List<Building> buildings;
    [SerializeField] private PlayerScore player, enemy, topScore;

    [SerializeField] private TextMeshProUGUI toplevel, winsText, topNextLevel;
    [SerializeField] private Victory win;
    [SerializeField] private GameObject loading, confetti;
    [SerializeField] private Transform buildingSpawn, envSpawn;
    [SerializeField] private Text message;
    [SerializeField] private Image img;
    [SerializeField] private AudioClip winSound, loseLose, start, turnChange;

    public AudioSource audio;
    public PlayerScore activePlayer;
    public int CurrentLevel { get; private set; }
    public bool IsWinner { get; private set; }

    public Shoot Shooter => shoot;

    /// <summary>
    /// Sum of every loaded building's maxScore, computed in Init; it is the maximum of each score
    /// bar and the base of the final-blow bonus.
    /// </summary>
    private int _maxScore;
	
    public Enviroment CurrentEnv { get; private set; }

    public bool IsPlaying { get; private set; }
    public bool IsPhysics { get; private set; }

    #region INIT

	void Awake()
    {
        if (Instance == null)
            Instance = this;
	    else
	    {
		    Destroy(gameObject);
	    }

	    loading.SetActive(true);

		// Replaces any list assigned in the Inspector; LoadBuilding fills it before Init sums it.
		buildings = new List<Building>();

	    Application.targetFrameRate = 60;

	    if (firstTime)
	    {
		    firstTime = false;
	    }
    }

    /// <summary>
    /// Level 1 needs 1 star, levels below 10 need 7, and level 10 or higher needs 10.
    /// </summary>
    public int GetNumStarsToUnlock()
    {
	    if (CurrentLevel == 1)
		    return 1;

	    if (CurrentLevel < 10)
		    return 7;

	    return 10;
    }

	void Start()
    {
        // Defaults to level 1 when nothing is saved. LoadLevel must run before Init, since Init
        // sums the buildings that LoadBuilding adds.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        LoadLevel();
	    Init();
	    audio.PlayOneShot(start);
    }

	public void LoadNext()
    {
        ReloadScene();
    }

    private void Init()
    {
        // Plain assignment replaces any handlers already on Exploded; OnDestroy removes this one
        // when this object is destroyed.
        BombTrigger.Exploded = SwitchTurn;
        message.text = string.Format("关卡 {0}", CurrentLevel);
        Color endColor = Color.gray;
        message.color = endColor;
        message.transform.localScale = Vector3.zero;
        // The level banner grows from zero in 0.3 s, then fades to transparent over 0.7 s.
        message.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            message.DOColor(new Color(endColor.r, endColor.g, endColor.b, 0), 0.7f);
        });
        _maxScore = 0;
		
        foreach (var buildingPart in buildings)
        {
            _maxScore += buildingPart.maxScore;
        }

        player.SetScore(_maxScore);
        player.SetName(PlayerPrefs.GetString("PlayerName", "Player1"));
        enemy.SetScore(_maxScore);
        // With about a 20% chance, the random name gets a number from 0 to 99 appended.
        enemy.SetName(AINamesGenerator.Utils.GetRandomName() + (UnityEngine.Random.value > 0.8f ? UnityEngine.Random.Range(0, 100).ToString() : ""));
        topScore.SetScore(_maxScore);

        toplevel.text = CurrentLevel.ToString();
        topNextLevel.text = (CurrentLevel + 1).ToString();
        
        // interactable true means it is the player's turn. The player always starts level 1 and
        // otherwise starts with a 70% chance; WinCheck reads this to pick the first active side.
        shoot.interactable = (CurrentLevel == 1 || UnityEngine.Random.value < 0.7);
        shoot.Init(shoot.interactable);
        
        StartCoroutine(WinCheck());
        loading.SetActive(false);
    }
      
	#endregion
			
	#region Load

	private void LoadLevel()
	{
		LoadEnviroment();
		LoadBuilding();
    }
	
    private void LoadEnviroment()
    {
		if (testEnv)
		{
			CurrentEnv = testEnv;
		}
		else
		{
			// The environment advances every third level and wraps around the available children,
			// so with 4 environments level 7 gives 7 / 3 = 2 and 2 % 4 = 2.
			int envId = (CurrentLevel / 3) % envSpawn.childCount;
			CurrentEnv = envSpawn.GetChild(envId).GetComponent<Enviroment>();
		}

		CurrentEnv.gameObject.SetActive(true);
		CurrentEnv.SetFog();
        light.intensity = CurrentEnv.lightValue;
    }

    private void LoadBuilding()
    {
        if (testBuilding)
        {
            buildings.Add(testBuilding);
            return;
        }
        
        var lvlId = GetNextLevelId();

        var building = buildingSpawn.GetChild(lvlId).GetComponent<Building>();
        building.SetEnvMaterial(CurrentEnv.GetEnvMaterials());
        building.gameObject.SetActive(true);
        
        buildings.Add(building);
    }
    
    /// <summary>
    /// 计算出即将出现的关卡序号, 确保每一种关卡都出现一次才重新打乱
    /// </summary>
    private int GetNextLevelId()
    {
        // Levels come in blocks of n, where n is the number of building children. The list of 0 to
        // n−1 is shuffled loopCount times after ResetRandom, and the position is level % n − 1,
        // with −1 mapped to the last slot. With n = 5, levels 1 to 5 take positions 0 to 4 with no
        // shuffle, and level 6 takes position 0 after one shuffle.
        var numberList = new List<int>();
        for (int i = 0; i < buildingSpawn.childCount; i++)
        {
            numberList.Add(i);
        }
        
        var loopCount = (CurrentLevel - 1) / buildingSpawn.childCount;

        Extentions.ResetRandom();
        for (int i = 0; i < loopCount; i++)
        {
            numberList.Shuffle();
        }

        var tmp = CurrentLevel % buildingSpawn.childCount - 1;
        var lvlIndex = tmp < 0 ? buildingSpawn.childCount - 1 : tmp;

        return numberList[lvlIndex];
    }
	#endregion

	#region GameLoop			

    public Dictionary<Bullet, int> GetRewards()
    {
        Dictionary<Bullet, int> amounts = new Dictionary<Bullet, int>();
        // Level 1 gives fixed amounts. Otherwise Random.Range with integer bounds excludes the
        // upper one, so the counts are 2 to 4, 1 to 2 and 0 to 1. Entry 0 of bullets is not handed
        // out.
        amounts.Add(GameDB.Instance.bullets[1], CurrentLevel == 1 ? 4 : UnityEngine.Random.Range(2, 5));
        amounts.Add(GameDB.Instance.bullets[2], CurrentLevel == 1 ? 2 : UnityEngine.Random.Range(1, 3));
        amounts.Add(GameDB.Instance.bullets[3], CurrentLevel == 1 ? 1 : UnityEngine.Random.Range(0, 2));
        return amounts;
    }

    public Bullet GetRandomBullet()
    {
        // rnd spans 0 to 100: 0 to 55 picks bullets[1], 56 to 84 picks bullets[2], and 85 to 100
        // picks bullets[3].
        var rnd = UnityEngine.Random.Range(0, 101);
        var offset = 1;

        if (rnd > 55 && rnd < 85)
            offset = 2;
        else if (rnd >= 85)
            offset = 3;

        return GameDB.Instance.bullets[offset];
    }
    private IEnumerator WinCheck()
    {
        var finished = false;
        yield return new WaitForSeconds(1);
        // The first turn follows the side chosen in Init. IsPhysics turns on only here, so nothing
        // is simulated during the first second.
        activePlayer = shoot.interactable ? player : enemy;
        IsPlaying = true;
        IsPhysics = true;
        message.text = activePlayer.GetName() + "的回合";
        if (shoot.interactable)
        {
            audio.PlayOneShot(turnChange);
        }

        Color startColor = shoot.interactable ? yourColor : enemyColor;
        message.color = startColor;
        message.transform.localScale = Vector3.zero;
        message.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            message.DOColor(new Color(startColor.r, startColor.g, startColor.b, 0), 1f);
        });

        img.DOColor(startColor, 0.5f).OnComplete(() =>
        {
            img.DOColor(new Color(startColor.r, startColor.g, startColor.b, 0.3f), 1f);
        });

        // Checks every 0.5 s; the loop ends only when every loaded building reports IsDestroyed,
        // and an empty list ends it after the first check.
        while (!finished)
        {
            yield return new WaitForSeconds(0.5f);
            finished = true;
            foreach (var building in buildings)
            {
                if(building.IsDestroyed) continue;
                finished = false;
                break;
            }
        }
        IsPlaying = false;
        // activePlayer was last set by SwitchTurn before it toggled turns, or at the start of this
        // coroutine. That side earns a seventh of the total, for example 100 when the total is
        // 700.
        activePlayer.AddScore(_maxScore / 7, string.Format("+伤害 {0} 给与最后一击", _maxScore / 7));
        
        // A tie counts as a win for the player.
        IsWinner = player.GetScore >= enemy.GetScore;

        var winner = IsWinner ? player.GetName() : enemy.GetName();
        winsText.text = winner + " 胜利";
        
		message.text = IsWinner ? "完美胜利" : "失败了";
        Color endColor = IsWinner ? yourColor : enemyColor;
        message.DOPause();
        message.color = endColor;
        message.transform.localScale = Vector3.zero;
        message.transform.DOScale(Vector3.one * 1.5f, 0.3f).OnComplete(() =>
        {
            message.color = endColor;
            message.transform.DOPause();
            message.DOPause();
        });

        yield return new WaitForSeconds(0.7f);
        if (IsWinner)
        {
            audio.PlayOneShot(winSound);
            yield return new WaitForSeconds(0.1f);
			confetti.SetActive(IsWinner);
			// Progress is saved only on a win, and never while a test building is set.
			if(!testBuilding)PlayerPrefs.SetInt("CurrentLevel", CurrentLevel + 1);
		}

        Time.timeScale = shoot.time;
        yield return new WaitForSeconds(0.7f);
        
        if (IsWinner)
        {
            // A zero or negative enemy score is treated as 1 to avoid dividing by zero. Integer
            // division is then clamped to 1–3, so 500 against 200 gives 2.
            var enemyScore = enemy.GetScore <= 0 ? 1 : enemy.GetScore;
            var multi = Mathf.Clamp(player.GetScore / enemyScore, 1, 3);
	        win.Win(multi);
        }
        else
        {
            audio.PlayOneShot(loseLose);
            win.Lose();
        }
        IsPhysics = false;
    }

	public void ShowLoadingScreen()
	{
		loading.SetActive(true);
	}

    /// <summary>
    /// The level comes from the value WinCheck saved, so reloading after a loss replays the same
    /// level.
    /// </summary>
    public void ReloadScene()
	{
		ShowLoadingScreen();
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void SwitchTurn()
    {
        // Runs before the toggle, so activePlayer names the side whose turn was in progress when
        // the explosion happened.
        activePlayer = shoot.interactable ? player : enemy;
        StartCoroutine(SwitchDelayedTurn());
    }

    private IEnumerator SwitchDelayedTurn()
    {
        yield return new WaitForSeconds(0.5f);
        // After the match ends, the turn is left as it is.
        if (!IsPlaying) yield break;

        shoot.interactable = !shoot.interactable;
        var playerName = shoot.interactable ? player.GetName() : enemy.GetName();
        message.text = playerName + "的回合";
        Color endColor = shoot.interactable ? yourColor : enemyColor;
        message.color = endColor;
        message.transform.localScale = Vector3.zero;
        message.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            message.DOColor(new Color(endColor.r, endColor.g, endColor.b, 0), 1f);
        });

        img.DOColor(endColor, 0.5f).OnComplete(() =>
        {
            img.DOColor(new Color(endColor.r, endColor.g, endColor.b, 0.3f), 1f);
        });
        if (shoot.interactable)
        {
            audio.PlayOneShot(turnChange);
        }

    }
	
    #endregion

    private void FixedUpdate()
    {
        // Physics advances only between the start of WinCheck's first turn and the end of its
        // result sequence.
        if (!IsPhysics) return;
        Physics.Simulate(Time.fixedDeltaTime);
    }

    private void OnDestroy()
    {
        BombTrigger.Exploded -= SwitchTurn;
    }

    public void HideWin()
    {
        message.gameObject.SetActive(false);
    }

    public void ShowWin()
    {
        message.gameObject.SetActive(true);
    }
}
