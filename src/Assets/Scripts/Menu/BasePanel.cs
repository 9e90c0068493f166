using UnityEngine;

public class BasePanel : MonoBehaviour {

	public void ClosePanel() {
		gameObject.SetActive(false);
	}
}
