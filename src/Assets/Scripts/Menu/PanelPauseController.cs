/*
 * Pause panel: Home loads the SelectLevel scene, and Restart hides the panel and calls the linked
 * BlockManager's Restart. GUIManager toggles it on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelPauseController : MonoBehaviour {

	public Button buttonRestart;
	public Button buttonHome;
	public BlockManager blockManager;
	// Use this for initialization
	void Start () {
		buttonRestart.onClick.AddListener(OnRestart);
		buttonHome.onClick.AddListener(OnClickHome);
	}

	void OnClickHome() {
		Application.LoadLevel("SelectLevel");
	}

	void OnRestart() {
		gameObject.SetActive(false);
		blockManager.Restart();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
