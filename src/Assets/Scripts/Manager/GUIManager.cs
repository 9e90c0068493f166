/*
 * Holds references to the in-game panels and handles the Escape key by closing whichever panel is
 * on top.
 */
using UnityEngine;

public class GUIManager : Singleton<GUIManager> {

	public ShopController panelShop;
	public PanelComplete panelComplete;
	public PanelLose panelLose;
	public PanelPauseController panelPause;
	public PanelRating panelRating;
	public PanelGetFreeCoin panelGetFreeCoin;
	public PanelFreeCoin panelFreeCoin;
	// Update is called once per frame
	void Update () {
		// Order matters: rating closes first, then free-coin. If free-coin was not open, an open
		// complete, lose or get-free-coin panel stops further handling. Closing rating reactivates
		// the complete panel, so handling also stops there unless free-coin was open. Otherwise an
		// open shop closes, or else pause toggles.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(panelRating.gameObject.activeInHierarchy) {
				panelRating.ClosePanel();
			}
			if(panelFreeCoin.gameObject.activeInHierarchy) {
				panelFreeCoin.ClosePanel();
			} else if(panelComplete.gameObject.activeInHierarchy || panelLose.gameObject.activeInHierarchy || panelGetFreeCoin.gameObject.activeInHierarchy) {
				return;
			}
			if(panelShop.gameObject.activeInHierarchy) {
				panelShop.gameObject.SetActive(false);
			} else {
				panelPause.gameObject.SetActive(!panelPause.gameObject.activeInHierarchy);
			}
		}
	}

	public void ShowShop() {
		panelShop.gameObject.SetActive(true);
	}
}
