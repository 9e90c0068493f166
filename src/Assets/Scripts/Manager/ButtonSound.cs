/*
 * Toggles sound through SoundManager and shows the on or off icon to match the stored setting. It
 * restarts music when sound ends up on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

	public Button button;
	public GameObject objSoundOn;
	public GameObject objSoundOff;

	// Use this for initialization
	void Start () {
		button.onClick.AddListener(OnChangeSound);
		Refresh();
	}

	void Refresh() {
		objSoundOff.SetActive(!DataManager.IsSoundOn);
		objSoundOn.SetActive(DataManager.IsSoundOn);
	}

	void OnChangeSound() {
		PersistentSingleton<SoundManager>.Instance.ChangeSound();
		// Icons are refreshed after ChangeSound, from whatever DataManager.IsSoundOn holds by
		// then.
		Refresh();
		if(DataManager.IsSoundOn) {
			PersistentSingleton<SoundManager>.Instance.playMusic();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
