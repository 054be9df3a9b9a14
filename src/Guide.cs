using DG.Tweening;
using UnityEngine;

public class Guide : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // An unset key reads 0, so the guide shows until "guide" is stored as 1.
        if (PlayerPrefs.GetInt("guide") == 1)
        {
            gameObject.SetActive(false);
        }
    }
}
