using UnityEngine;

public class ButtonTut : MonoBehaviour {

	public TutController tutPrefab;
	private TutController tut;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowTut() {
		// The tutorial is spawned from the pool once, then reused on later clicks.
		if(tut == null) {
			tut = SimplePool.Spawn<TutController>(tutPrefab);
		}
		tut.gameObject.SetActive(true);

	}
}
