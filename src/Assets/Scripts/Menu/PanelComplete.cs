/*
 * Level-complete panel. SetStar advances saved progress, updates the stored star string and
 * unlocks the next chapter once the chapter total reaches NUMBER_STAR_UNLOCK. It then starts a
 * coroutine that reveals stars one by one and shows the buttons and reward state. A 5-coin prize
 * is paid only when the furthest reached level is cleared. The coroutine then either opens the
 * rating prompt or shows an interstitial after a real-time delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelComplete : BasePanel {

	public Button buttonNext;
	public Button buttonRestart;
	public GameObject[] stars;
	int numberStar;

	public GameObject panelReward;
	public GameObject panelNoReward;
	public Transform imageCoin;

	int prize;

	void Awake() {
		buttonNext.onClick.AddListener(NextLevel);
		buttonRestart.onClick.AddListener(Restart);
	}

	void OnEnable()
	{
		// Next is disabled on the chapter's last level.
		buttonNext.interactable = Context.currentLevel < GameConfig.NUMBER_LEVEL;
	}

	public void NextLevel() {
		ClosePanel();
		Singleton<GameManager>.Instance.blockManager.NextLevel();
	}

	public void Restart()
	{
		ClosePanel();
		Singleton<GameManager>.Instance.blockManager.SpawnLevel(Context.currentLevel);
	}

	public void SetStar(int numberStar) {
		buttonNext.gameObject.SetActive(false);
		buttonRestart.gameObject.SetActive(false);
		panelNoReward.SetActive(false);
		panelReward.SetActive(false);

		this.numberStar = numberStar;
		// The prize is decided before progress advances below, because afterwards the comparison
		// would no longer match. Replaying an earlier level gives 0.
		prize = DataManager.GetCurrentLevel(Context.currentChap) == Context.currentLevel ? 5 : 0;

		if(DataManager.GetCurrentLevel(Context.currentChap) == Context.currentLevel && Context.currentLevel < GameConfig.NUMBER_LEVEL) {
			DataManager.SetCurrentLevel(Context.currentChap, Context.currentLevel + 1);
		}
		for(int i = 0; i < stars.Length; ++i) {
			stars[i].SetActive(false);
		}
		string stringStar = DataManager.StarString(Context.currentChap);
		string[] arrayStar = stringStar.Split(':');
		int oldNumberStar = int.Parse(arrayStar[Context.currentLevel - 1]);
		if(numberStar > oldNumberStar) {
			// Each entry is one digit plus a colon, so level 3's count sits at index 4. Only a
			// higher score replaces the stored count.
			stringStar = stringStar.Remove((Context.currentLevel - 1) * 2, 1);
			stringStar = stringStar.Insert((Context.currentLevel - 1) * 2, numberStar + "");
		}
		int totalStar = 0;
		// The string is saved even when unchanged, then re-summed over all levels to test the
		// unlock threshold.
		DataManager.SetStarString(Context.currentChap, stringStar);
		arrayStar = stringStar.Split(':');
		for(int i = 0; i < arrayStar.Length; ++i) {
			totalStar += int.Parse(arrayStar[i]);
		}
		if(totalStar >= GameConfig.NUMBER_STAR_UNLOCK) {
			DataManager.SetUnlockChapter(Context.currentChap + 1);
		}
		StartCoroutine(IEShowStar());
	}

	IEnumerator IEShowStar() {
		// numberStar must not exceed stars.Length.
		for(int i = 0; i < numberStar; ++i) {
			yield return new WaitForSecondsRealtime(0.3f);
			stars[i].SetActive(true);
		}
		buttonNext.gameObject.SetActive(true);
		buttonRestart.gameObject.SetActive(true);

		panelReward.SetActive(prize > 0);
		panelNoReward.SetActive(prize == 0);
		if(prize > 0) {
			DataManager.Coin += prize;

            FirebaseAnalystic.LogEventGetCoin("win", prize);
            PanelCoinController panelCoin = FindObjectOfType<PanelCoinController>();
			Singleton<SpawnCurrrency>.Instance.Spawn(imageCoin.transform.position, panelCoin.imageCoin.transform.position, prize);
			panelCoin.ChangeCoinWithAnim(DataManager.Coin, prize, 0.9f, 0.25f);
		}
		int chap1 = DataManager.GetCurrentLevel(1);
		// The rating prompt appears when chapter 1's saved level is 10, 20 or 30 and the player
		// has not rated yet. Hiding this object stops the coroutine, so no ad follows in that
		// branch. PanelRating.ClosePanel shows this panel again.
		if(chap1 == 10 || chap1 == 20 || chap1 == 30) {
			if(!DataManager.IsRated) {
				Singleton<GUIManager>.Instance.panelRating.gameObject.SetActive(true);
				gameObject.SetActive(false);
			} else {
				yield return new WaitForSecondsRealtime(DataManager.DelayAd);
				// Ads show only once chapter 1 progress is past level 3.
				if(DataManager.GetCurrentLevel(1) > 3) {
					PersistentSingleton<GoogleAds>.Instance.ShowInterstitialAds();
				}
			}
		} else {
			yield return new WaitForSecondsRealtime(DataManager.DelayAd);
			if(DataManager.GetCurrentLevel(1) > 3) {
				PersistentSingleton<GoogleAds>.Instance.ShowInterstitialAds();
			}
		}
	}

}
