/*
 * Chapter button that shows the label, the lock sprite and star progress from DataManager.
 * Clicking it opens the level list when unlocked, or an unlock notice otherwise, through
 * PanelMenuController. Lock state and stars are read only once in Start, so they stay fixed while
 * the button lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonChapter : MonoBehaviour {

	public int chapter;
	public Text textChapter;
	public Image imageChapter;
	public Sprite spriteNormal;
	public Sprite spriteLock;
	public Text textStar;
	public Button buttonChaper;
	public Image imageProcess;

	public PanelMenuController menuController;

	bool isUnlock;
	int numberStar;
	void Awake() {
		buttonChaper.onClick.AddListener(OnClickChapter);
	}

	void OnClickChapter() {
		if(isUnlock) {
			menuController.ShowLevel(chapter);
		} else {
			menuController.ShowNotification(chapter);
		}
	}

	// Use this for initialization
	void Start () {
		textChapter.text = "Chap " + chapter;
		isUnlock = DataManager.IsUnlockChapter(chapter);
		imageChapter.sprite = isUnlock ? spriteNormal : spriteLock;

		//Star
		string stringStar = DataManager.StarString(chapter);
		// Sums the colon-separated per-level counts, so "3:2:0" gives 5. Any entry that is not a
		// number makes int.Parse throw.
		if(string.IsNullOrEmpty(stringStar)) {
			numberStar = 0;
		} else {
			string[] arrayStar = stringStar.Split(':');
			for(int i = 0; i < arrayStar.Length; ++i) {
				numberStar += int.Parse(arrayStar[i]);
			}
		}
		// Progress is measured against a fixed 300 stars, so 150 stars fills the bar to 0.5.
		imageProcess.fillAmount = numberStar / 300f;
		textStar.text = numberStar + "/300";
	}
	// Update is called once per frame
	void Update () {
	}
}
