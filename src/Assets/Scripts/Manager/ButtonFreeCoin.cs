/*
 * Counts down to the next free gift and opens the free-coin panel only when the countdown is over
 * and a rewarded video is ready. The deadline is the shared Context.timeFreeGift plus the stored
 * TimeFreeGift interval, checked against Time.time every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFreeCoin : MonoBehaviour {

	public Text textTimeRemaining;
	public Animator anim;
	public Button buttonAd;

	public PanelFreeCoin panelFreeCoin;

	private float timeRemaining;
	private int minute;
	private int second;

	bool isAvalable;
	// Use this for initialization
	void Start () {
		buttonAd.onClick.AddListener(OnClickAd);
	}

	void OnEnable() {
		// Hides the button once the watched-video count is above the stored maximum. The check
		// runs only when the object is enabled.
		if(DataManager.NumberVideoAd > DataManager.NumberMaxVideo) {
			gameObject.SetActive(false);
		}
	}

	void OnClickAd() {
		if(isAvalable) {
			panelFreeCoin.gameObject.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		timeRemaining = Context.timeFreeGift + DataManager.TimeFreeGift - Time.time;
		if(timeRemaining > 0) {
			// With 125.4 s left, minute is 2 and second is 5, shown as "2m 05s". Under a minute
			// only seconds show, as in "07s".
			minute = (int) timeRemaining / 60;
			second = (int) timeRemaining % 60;
			textTimeRemaining.text = (minute > 0 ? minute + "m " : string.Empty) + (second < 10 ? "0" : string.Empty) + second + "s";
		} else {
			textTimeRemaining.text = "Free";
		}
		isAvalable = PersistentSingleton<GoogleAds>.Instance.isVideoRewardReady() && timeRemaining <= 0;
		// The animation plays only while the gift can be claimed.
		anim.enabled = isAvalable;
	}

	public void Rebind()
	{
		anim.Rebind();
	}
}
