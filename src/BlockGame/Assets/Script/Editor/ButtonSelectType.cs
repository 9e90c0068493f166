using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectType : MonoBehaviour
{
    public Text textName;
    public Image imageButton;
    Block block;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the block's type name and editor colour; the block is stored with them.
    /// </summary>
    public void SetType(Block block)
    {
        this.block = block;
        textName.text = block.blockType + "";
        imageButton.color = block.colorEditor;
    }
}
