using UnityEngine;
using UnityEngine.UI;

public class PanelFreeCoin : BasePanel {

	public Button buttonWatch;
	public PanelGetFreeCoin panelGetFreeCoin;

	void Start () {
		buttonWatch.onClick.AddListener(OnClickWatch);
	}

	void OnClickWatch() {
		if(PersistentSingleton<GoogleAds>.Instance.isVideoRewardReady()) {
			PersistentSingleton<GoogleAds>.Instance.ShowRewardBasedVideo(OnRewarded);
		}
	}

	// The first video ever gives FirstGift, the next ones between MinGift and MaxGift.
	void OnRewarded() {
		int gift = PlayerPrefs.GetInt("GOT_FIRST_GIFT", 0) == 0 ? DataManager.FirstGift : Random.Range(DataManager.MinGift, DataManager.MaxGift + 1);
		PlayerPrefs.SetInt("GOT_FIRST_GIFT", 1);
		Context.timeFreeGift = Time.time;
		DataManager.Coin += gift;
		FirebaseAnalystic.LogEventGetCoin("video", gift);
		ClosePanel();
		panelGetFreeCoin.gameObject.SetActive(true);
		panelGetFreeCoin.SetCoin(gift);
	}
}
