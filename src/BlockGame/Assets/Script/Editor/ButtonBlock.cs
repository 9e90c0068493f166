/*
 * A single editor grid cell that passes its clicks to BlockEditorManager. A cell off the path goes
 * to BlockClick, while a path cell cuts the path back from itself in path mode or toggles a star
 * in star mode. SetBlockData is how a cell changes type: it cancels a start or end being replaced,
 * clears path and highlight state, and reports back through manager.SetBlock.
 */
using LanletecLibrary;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonBlock : MonoBehaviour
{
    /// <summary>
    /// (row, column) of this cell, set by SpawnGrid.
    /// </summary>
    public Vector2 pos;
    public Button button;
    public Text textPath;

    public Image icon;
    public Block block;

    public GameObject activeObj;

    public BlockEditorManager manager;

    public bool canBePath;

    /// <summary>
    /// -1 while off the path; otherwise the cell's index in manager.listPath.
    /// </summary>
    public int indexPath = -1;

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(OnClickBlock);
    }

    void OnClickBlock()
    {
        if(manager != null)
        {
            if(indexPath == -1)
            {
                manager.BlockClick(this);
            }
           else
            {
                if (manager.isDrawPath)
                {
                    CancelPath();
                }
                else if(manager.isDrawStar)
                {
                    SetStar();
                }
            }
        }
    }

    public void SetBlockData(Block block)
    {
        if (this.block.blockType == BLOCK_TYPE.START)
        {
            manager.CancelStart();
        }
        else if (this.block.blockType == BLOCK_TYPE.END)
        {
            manager.CancelEnd();
        }
        this.block = block;
        this.canBePath = false;
        activeObj.SetActive(false);
        icon.sprite = block.imageInEditor;
        manager.SetBlock(this);
        button.interactable = true;
        indexPath = -1;
        textPath.gameObject.SetActive(false);
        

        
    }

    public void SetPath(int index)
    {
        indexPath = index;

        icon.sprite = GameDB.Instance.blockDatabase.GetBlockByType(BLOCK_TYPE.PATH).imageInEditor;

        textPath.gameObject.SetActive(true);
        // Steps are shown counting from one, so index 0 displays "1".
        textPath.text = index + 1 + "";
    }

    public void CancelPath()
    {
        manager.CancelPath(indexPath);
        textPath.gameObject.SetActive(false);
    }

    public void SetStar()
    {
        manager.SetBlockStar(this);
    }

    public void SetPos(Vector2 pos) {
        this.pos = pos;
    }

    /// <summary>
    /// Re-applies the cell's current block, clearing only path and highlight state.
    /// </summary>
    public void Reset()
    {
        SetBlockData(block);
    }

    public void SetCanBePath(bool canBePath)
    {
        this.canBePath = canBePath;
        activeObj.SetActive(canBePath);
        // Path cells keep their clickability so they can still be cut or starred.
        if (indexPath == -1)
        {
            button.interactable = canBePath;
        }
    }
}
