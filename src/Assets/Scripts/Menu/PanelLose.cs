/*
 * Lose panel. Each time it is enabled, it waits DelayAd real seconds, then shows an interstitial
 * if chapter 1 progress is past level 3. Its buttons restart the current level or leave for a menu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class PanelLose : BasePanel {

	public Button buttonRestart;
	public Button buttonHome;

	void Awake() {
		buttonRestart.onClick.AddListener(Restart);
		buttonHome.onClick.AddListener(GoToMenu);
    }

	void OnEnable() {
		StartCoroutine(IEShowAd());
	}

	void GoToMenu()
	{
		// The home target depends on the active scene: GameScene goes to SelectLevel and
		// GameTestScene to LevelEditor2. Any other scene does nothing.
		if(SceneManager.GetActiveScene().name.Equals("GameScene")) {
			Application.LoadLevel("SelectLevel");
		} else if(SceneManager.GetActiveScene().name.Equals("GameTestScene")) {
			Application.LoadLevel("LevelEditor2");
		}
	}

	IEnumerator IEShowAd() {
		yield return new WaitForSecondsRealtime(DataManager.DelayAd);
		if(DataManager.GetCurrentLevel(1) > 3) {
			PersistentSingleton<GoogleAds>.Instance.ShowInterstitialAds();
		}
	}

	void Update () {
	
	}

	public void Restart()
	{
		ClosePanel();
		Singleton<GameManager>.Instance.blockManager.SpawnLevel(Context.currentLevel);
	}
}
