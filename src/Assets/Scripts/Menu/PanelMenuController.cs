/*
 * Menu controller that switches between main menu, chapter list and level selection. Start
 * requests interstitial and rewarded ads, shows the banner, loads config from cache, then from the
 * server when a network is present. It also starts music and calls Context.Init only if Context is
 * not yet initialised. ShowLevel stores the chosen chapter in Context.currentChap, which
 * PanelComplete later reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMenuController : MonoBehaviour {

	public GameObject panelMainMenu;
	public GameObject panelChapter;
	public GameObject panelSelectLevel;
	public GameObject panelNotification;
	public GameObject panelShop;

	public Text textNotification;
	public Button buttonBack;

	/// <summary>
	/// {0} is filled with the chapter before the locked one, whose stars unlock it.
	/// </summary>
	string stringNotification = 
		"Collect <color=yellow> " + GameConfig.NUMBER_STAR_UNLOCK +
			" </color>        in <color=orange><b>CHAP {0}</b></color> to unlock";

	string stringComingSoon = "Coming soon !!!";

	// Use this for initialization
	void Start () {
		buttonBack.onClick.AddListener(OnClickBack);
		PersistentSingleton<GoogleAds>.Instance.RequestInterstitialAds();
		PersistentSingleton<GoogleAds>.Instance.RequestRewardBasedVideo();
		PersistentSingleton<GoogleAds>.Instance.ShowBanner();
		Context.LoadConfigFromCache();
		if(Context.HasNetwork())
		{
			Context.LoadConfigFromServer();
		}
		PersistentSingleton<SoundManager>.Instance.playMusic();
		if(!Context.isInit)
		{
			Context.Init();
		}
	}

	/// <summary>
	/// Back steps one screen up: level selection to chapters, chapters to main menu, and the main
	/// menu quits. If none is active, it does nothing.
	/// </summary>
	void OnClickBack() {
		if(panelSelectLevel.activeInHierarchy) {
			panelSelectLevel.SetActive(false);
			panelChapter.SetActive(true);
		} else if(panelChapter.activeInHierarchy) {
			panelChapter.SetActive(false);
			panelMainMenu.SetActive(true);
		} else if(panelMainMenu.activeInHierarchy) {
			Application.Quit();
		}
	}

	public void ShowNotification(int chapter) {
		panelNotification.SetActive(true);
		// For chapter 3 with its unlock already stored, the notice says coming soon. Otherwise it
		// names the previous chapter, so chapter 2 reads CHAP 1.
		if(chapter == 3 && DataManager.IsUnlockChapter(3)) {
			textNotification.text = stringComingSoon;
		} else {
			textNotification.text = string.Format(stringNotification, chapter - 1);
		}
	}

	public void ShowChapter() {
		panelMainMenu.SetActive(false);
		panelChapter.SetActive(true);
	}

	public void ShowLevel(int chapter) {
		Context.currentChap = chapter;
		panelChapter.SetActive(false);
		panelSelectLevel.SetActive(true);
	}

	void Update () {
	}

	public void OnClickShop() {
		panelShop.SetActive(true);
	}

	public void OnClickMore() {
		Application.OpenURL(GameConfig.MORE_GAME_LINK);
	}

	public void OnClickRate() {
		Application.OpenURL(GameConfig.RATE_LINK);
	}

	public void UnlockAll() {
	}

	public void OnClickSpawnCoin() {
		// Plays the coin effect from the world origin to the counter with an amount of 10. It does
		// not change the balance.
		Singleton<SpawnCurrrency>.Instance.Spawn(Vector3.zero, Singleton<PanelCoinController>.Instance.imageCoin.transform.position, 10);
	}
}
