/*
 * A palette toggle for one block type; switching it on makes that block the manager's
 * currentBlock, which BlockClick paints outside path mode. Switching it off leaves currentBlock
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectTiled : MonoBehaviour
{
    public Toggle toggle;
    public Image icon;
    public Text textNameTiled;
    Block block;
    BlockEditorManager manager;
    // Start is called before the first frame update
    void Start()
    {
        manager = FindObjectOfType<BlockEditorManager>();
        toggle.onValueChanged.AddListener(OnButtonChange);
    }

    private void OnButtonChange(bool isOn)
    {
        if (isOn)
        {
            manager.currentBlock = block;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetBlock(Block block)
    {
        this.block = block;
        icon.sprite = block.imageInEditor;
        textNameTiled.text = block.blockType.ToString();
    }
}
