using UnityEngine;
using UnityEngine.UI;
using ZalviLio;

public class ButtonPack : MonoBehaviour {

	public InappItemConfig item;
	public Text textPrice;

	void Awake() {
		GetComponent<Button>().onClick.AddListener(OnClickPack);
	}

	public void RefreshPrice() {
		if(DataManager.IsRemoveAd && item.id.Contains("removead")) {
			GetComponent<Button>().interactable = false;
			textPrice.text = "Purchased";
		} else {
			textPrice.text = Singleton<IAPController>.Instance.GetPrice(ProductId());
		}
	}

	void OnClickPack() {
		Context.currentPack = gameObject;
		Singleton<IAPController>.Instance.BuyItem(ProductId());
	}

	string ProductId() {
		return Config.package_name + "." + item.id;
	}
}
