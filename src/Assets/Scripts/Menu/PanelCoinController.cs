/*
 * Shows the saved coin balance and can animate the number counting up to a new balance. Update
 * runs on unscaled time: first a delay, then a linear count, then a snap to the exact target.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCoinController : Singleton<PanelCoinController> {

	public Text textCoin;
	public Image imageCoin;

	private float timeDelay = 0;
	private float timeMove = 0;

	private int target = 0;

	private float currentCoin = 0;

	private float speedCoin = 0;

	bool isAnim = false;

	public void RefreshCoin() {
		int coin = DataManager.Coin;
		textCoin.text = coin + "";
	}

	void OnEnable() {
		RefreshCoin();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!isAnim) {
			return;
		}
		if(timeDelay > 0) {
			timeDelay -= Time.unscaledDeltaTime;
			return;
		}
		if(timeMove > 0) {
			timeMove -= Time.unscaledDeltaTime;
			currentCoin += speedCoin * Time.unscaledDeltaTime;
			textCoin.text = (int)currentCoin + "";
		} else {
			isAnim = false;
			// Snapping to the target removes any overshoot or shortfall left by frame-sized steps.
			currentCoin = target;
			textCoin.text = currentCoin + "";
			textCoin.text = target + "";
		}
	}

	/// <summary>
	/// Here target is the final balance and numberCoin the amount added, so the display starts at
	/// target minus numberCoin. With target 105, numberCoin 5 and timeMove 0.25, it starts at 100
	/// and climbs 20 per second. timeMove must be nonzero.
	/// </summary>
	public void ChangeCoinWithAnim(int target, int numberCoin, float delay, float timeMove) {
		timeDelay = delay;
		this.timeMove = timeMove;
		this.target = target;
		this.speedCoin = numberCoin / timeMove;
		this.currentCoin = target - numberCoin;
		isAnim = true;
	}
}
