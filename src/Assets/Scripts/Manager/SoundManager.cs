using UnityEngine;

public class SoundManager : PersistentSingleton<SoundManager> {

	public AudioSource musicSource;
	public AudioSource soundSource;
	public AudioClip soundClick;

	public void ChangeSound() {
		DataManager.IsSoundOn = !DataManager.IsSoundOn;
		if(!DataManager.IsSoundOn) {
			musicSource.Stop();
		}
	}

	public void playMusic() {
		if(DataManager.IsSoundOn && !musicSource.isPlaying) {
			musicSource.Play();
		}
	}

	public void PlaySound(AudioClip clip) {
		if(DataManager.IsSoundOn) {
			soundSource.PlayOneShot(clip);
		}
	}

	public void PlaySoundClick() {
		PlaySound(soundClick);
	}
}
