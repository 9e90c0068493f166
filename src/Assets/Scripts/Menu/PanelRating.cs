/*
 * Rating prompt shown in place of the complete panel. Tapping a star sets the rating and enables
 * Rate, and both closing and rating bring the complete panel back. Rating stores IsRated and opens
 * RATE_LINK only for five stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRating : MonoBehaviour {

	public PanelComplete panelComplete;
	public Image[] imageStar;
	public Button buttonRate;
	int value;

	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		value = 0;
		for(int i = 0; i < imageStar.Length; ++i) {
			// Resets to zero stars on each open, so every star starts black and Rate stays
			// disabled until a star is picked.
			imageStar[i].color = (i < value ? Color.white : Color.black);
		}
		buttonRate.interactable = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClosePanel() {
		gameObject.SetActive(false);
		panelComplete.gameObject.SetActive(true);
	}

	public void Rate() {
		ClosePanel();
		DataManager.IsRated = true;
		if(value == 5) {
			Application.OpenURL(GameConfig.RATE_LINK);
		}
	}

	public void OnClickStar(int value) {
		this.value = value;
		for(int i = 0; i < imageStar.Length; ++i) {
			// Stars with an index below value light up, so value 3 lights the first three.
			imageStar[i].color = (i < value ? Color.white : Color.black);
		}
		buttonRate.interactable = true;
	}
}
