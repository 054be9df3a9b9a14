/*
 * Drives the loading screen. Start stores a default player name and begins loading the Game scene
 * asynchronously, and Update copies the load progress into the slider. The button stores a typed
 * name of at least three characters, or flashes the error text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
  private AsyncOperation loadingOp;
  
  public TMP_InputField playerName;
  public TextMeshProUGUI error;
  public Color errorColor;
  public Slider slider;
  public Sprite[] logoImage;
  
  void Awake()
  {
    Application.targetFrameRate = 60;
  }
  
  void Start()
  { 
    PlayerPrefs.SetString("PlayerName", "您");
    StartCoroutine(LoadGame());

  }

  public void OnButtonPressed()
  {
    // Shorter names flash the error text to errorColor in 0.1 s, then fade it out over 3 s, and
    // keep the stored name.
    if (playerName.text.Length < 3)
    {
      error.DOColor(errorColor, 0.1f).OnComplete(() =>
      {
        error.DOColor(new Color(errorColor.r, errorColor.g, errorColor.b, 0), 3f);
      });
      
      return;
    }
    PlayerPrefs.SetString("PlayerName", playerName.text);
    StartCoroutine(LoadGame());
  }

  IEnumerator LoadGame()
  {
    slider.value = slider.minValue;
    slider.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.1f);

    // Start already loads the game, so a press of the button saves the name without a second load.
    if (loadingOp == null)
    {
      loadingOp = Application.LoadLevelAsync("Game");
    }
  }

  private void Update()
  {
    if (loadingOp != null)
    {
      slider.value = loadingOp.progress;
    }
  }
}
