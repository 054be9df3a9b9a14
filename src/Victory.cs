/*
 * Shows the win panel with one star character per star, or the lose panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Victory : MonoBehaviour
{
	[SerializeField] private GameObject _winPanel;
	[SerializeField] private GameObject _losePanel;
	[SerializeField] private Text _stars;

	public void Win(int stars)
	{
		_stars.text = new string('★', stars);
		_winPanel.SetActive(true);
	}

	public void Lose()
	{
		_losePanel.SetActive(true);
	}
}
