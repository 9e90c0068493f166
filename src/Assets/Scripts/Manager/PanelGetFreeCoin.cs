/*
 * Shows a coin reward amount. When claimed, it flies coin effects to the coin counter, animates
 * the counter and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGetFreeCoin : MonoBehaviour {

	public Image imageCoin;
	public Text textCoin;

	public int coinAdd;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCoin(int gift) {
		coinAdd = gift;
		textCoin.text = gift + "";
	}

	public void GetCoin() {
		PanelCoinController panelCoin = FindObjectOfType<PanelCoinController>();
		// If there is no PanelCoinController in the scene, the claim does nothing and the panel
		// stays open.
		if(panelCoin == null) {
			Debug.Log("Panel coin null");
			return;
		}
		Singleton<SpawnCurrrency>.Instance.Spawn(imageCoin.transform.position, panelCoin.imageCoin.transform.position, coinAdd);
		// This method never changes DataManager.Coin, so the count ends on whatever balance is
		// already stored. It counts for 0.05 s per coin, so 10 coins take 0.5 s after a 0.9 s
		// delay.
		panelCoin.ChangeCoinWithAnim(DataManager.Coin, coinAdd, 0.9f, coinAdd * 0.05f);

		gameObject.SetActive(false);
	}
}
