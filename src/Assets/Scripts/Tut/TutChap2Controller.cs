using UnityEngine;
using UnityEngine.UI;

public class TutChap2Controller : MonoBehaviour {

	void Awake () {
		GetComponent<Button>().onClick.AddListener(OnClickTut);
	}

	void OnClickTut() {
		SimplePool.Despawn(gameObject);
	}
}
