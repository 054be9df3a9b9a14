/*
 * On Start, finds the contact, privacy and more-games objects by name and shows each depending on
 * AdManager's CurrentChannel. The privacy button spawns the privacy panel prefab from Resources,
 * and the more-games button forwards to AdManager.MoreGames. GameObject.Find returns only active
 * objects, so all three must be active when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	private GameObject contactUs;
	private GameObject privacyBtn;
	private GameObject moregamesBtn;

	void Start() {
		contactUs = GameObject.Find("contactus");
		contactUs.SetActive(AdManager.Get().CurrentChannel != ChannelType.ChannelType_Mi);
		privacyBtn = GameObject.Find("privacybtn");
		privacyBtn.SetActive(AdManager.Get().CurrentChannel == ChannelType.ChannelType_Oppo || AdManager.Get().CurrentChannel == ChannelType.ChannelType_Vivo);
		privacyBtn.GetComponentInChildren<Button>().onClick.AddListener(() => { Privacy(); });
		moregamesBtn = GameObject.Find("moregamesbtn");
		moregamesBtn.SetActive(AdManager.Get().CurrentChannel == ChannelType.ChannelType_Oppo);
		moregamesBtn.GetComponentInChildren<Button>().onClick.AddListener(() => { MoreGames(); });
	}

	void Privacy()
	{
		Instantiate(Resources.Load("prefab_ui_privacypanel"));
	}

	void MoreGames()
	{
		AdManager.Get().MoreGames();
	}
}
