using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BlockController : MonoBehaviour
{
    public Vector2 pos;
    public Button button;

    public Image icon;
    public Block block;

    public GameObject activeObj;
    public GameObject trapObj;

    public BlockManager blockManager;

    public int indexPath = -1;
    public int starIndex = -1;

    bool canClick;

    void Start()
    {
        button.onClick.AddListener(OnClickBlock);
    }

    void OnClickBlock()
    {
        if (block.blockType == BLOCK_TYPE.END)
        {
            blockManager.ClickEnd();
        }
        else if (block.blockType == BLOCK_TYPE.PATH || canClick)
        {
            blockManager.ChangeBlock(this);
        }
        else if (block.blockType == BLOCK_TYPE.TRAP)
        {
            blockManager.Lose(this);
        }
        else
        {
            blockManager.ShowNotificationNotValid();
        }
    }

    public void SetBlockData(Block block)
    {
        this.block = block;
        icon.color = block.colorIngame;
        SetBlockCanClick(false);
        button.interactable = true;
    }

    public void DisableRender()
    {
        icon.enabled = false;
    }

    public void EnableRender()
    {
        icon.enabled = true;
    }

    // A trap looks like its neighbours: it shows for a moment.
    public void ShowTrap()
    {
        StartCoroutine(IEShowTrap());
    }

    IEnumerator IEShowTrap()
    {
        trapObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        trapObj.SetActive(false);
    }

    public void ResetBlock()
    {
        trapObj.SetActive(false);
    }

    public void SetBlockCanClick(bool canClick)
    {
        this.canClick = canClick;
        activeObj.SetActive(canClick);
    }

    public void SetBlockIndex(int index)
    {
        indexPath = index;
    }

    // The hint's cells stay: they can't be cut back.
    public void SetBeHint()
    {
        button.interactable = false;
    }
}
