using UnityEngine;
using UnityEngine.UI;

public class TutController : MonoBehaviour {

	void Awake () {
		GetComponent<Button>().onClick.AddListener(OnClickTut);
	}

	void OnClickTut() {
		SimplePool.Despawn(gameObject);
	}
}
