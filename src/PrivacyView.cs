/*
 * Closes the privacy panel: Awake finds the popup's confirm button by path and makes its click
 * destroy the panel's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyView : MonoBehaviour
{
    private CanvasScaler canvasScaler;
    private RectTransform content;
    private Button confirmbtn;

	void Awake()
	{
        if (Screen.width < Screen.height)
        {
            content = transform.Find("popup/scrollview/viewport/text").GetComponent<RectTransform>();
        }

		confirmbtn = transform.Find("popup/confirmbtn").GetComponent<Button>();
		confirmbtn.onClick.AddListener(() => { 
			Destroy(gameObject);
		});
	}
}
