using UnityEngine;
using System.Collections.Generic;

public class PanelSelectLevelController : MonoBehaviour {

	public ButtonSelectLevel buttonLevelPrefab;
	public Transform content;

	List<ButtonSelectLevel> listButton = new List<ButtonSelectLevel>();

	// One button a level of the chapter, open up to its current level, with its stars.
	void OnEnable() {
		Level[] levels = Singleton<GameDB>.Instance.levelManager.chapters[Context.currentChap - 1].levels;
		int currentLevel = DataManager.GetCurrentLevel(Context.currentChap);
		string[] arrayStar = DataManager.StarString(Context.currentChap).Split(':');
		while(listButton.Count < levels.Length) {
			ButtonSelectLevel button = SimplePool.Spawn(buttonLevelPrefab);
			button.transform.SetParent(content);
			button.transform.localScale = Vector3.one;
			listButton.Add(button);
		}
		for(int i = 0; i < listButton.Count; ++i) {
			listButton[i].gameObject.SetActive(i < levels.Length);
			if(i < levels.Length) {
				listButton[i].SetLevel(i + 1, i < currentLevel, int.Parse(arrayStar[i]));
			}
		}
	}
}
