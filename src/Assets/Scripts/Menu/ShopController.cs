using UnityEngine;

public class ShopController : BasePanel {

	public ButtonPack[] packs;

	void OnEnable() {
		for(int i = 0; i < packs.Length; ++i) {
			packs[i].RefreshPrice();
		}
	}
}
