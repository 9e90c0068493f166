/*
 * Level-select button: SetLevel stores the level number and shows the lock state and star sprite.
 * A click writes that number to Context.currentLevel and then loads GameScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectLevel : MonoBehaviour
{
    public Text textLevel;
    public Image imageButton;
    public Sprite spriteLock;
    public Sprite spriteUnlock;

    public Image imageStar;
    public Sprite[] spriteStars;


    int lv;

    Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClickLevel);
    }

    void OnClickLevel()
    {
        Context.currentLevel = lv;
        LoadingSceneManager.LoadScene("GameScene");
    }
    void Update()
    {

    }

    public void SetLevel(int level, bool isUnlock,int star)
    {
        lv = level;
        textLevel.text = level + "";
        button.interactable = isUnlock;
        imageButton.sprite = isUnlock? spriteUnlock : spriteLock;
        // star indexes spriteStars directly, so it must lie within that array.
        imageStar.sprite = spriteStars[star];
    }
}
