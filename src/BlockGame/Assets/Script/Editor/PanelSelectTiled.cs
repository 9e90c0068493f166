/*
 * Fills the palette with one grouped toggle per database block, skipping PATH, whose sprite only
 * marks drawn path cells, and remembers the START toggle. ActiveTiledStart switches that toggle
 * on, so painting begins with the start. It needs SpawnTiled, which runs from Start, to have
 * filled buttonStart first.
 */
using LanletecLibrary;
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectTiled : MonoBehaviour
{
    public BlockDatabase blockDatabase;
    public ButtonSelectTiled buttonSelectTiled;
    public Transform tiledContent;
    public ToggleGroup toggleGroup;
    ButtonSelectTiled buttonStart;

    ButtonSelectTiled buttonEnd;
    // Start is called before the first frame update
    void Start()
    {
        SpawnTiled();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnTiled()
    {
        for (int i = 0; i < blockDatabase.blocks.Length; i++)
        {
            if (blockDatabase.blocks[i].blockType != BLOCK_TYPE.PATH)
            {
                ButtonSelectTiled tiled = SimplePool.Spawn(buttonSelectTiled);
                tiled.transform.parent = tiledContent;
                tiled.SetBlock(blockDatabase.blocks[i]);
                // The shared toggle group lets only one block type be selected at a time.
                tiled.toggle.group = toggleGroup;
                tiled.transform.localPosition = Vector3.zero;
                tiled.transform.localScale = Vector3.one;

                if(blockDatabase.blocks[i].blockType == BLOCK_TYPE.START)
                {
                    buttonStart = tiled;
                }
            }
        }
    }

    public void ActiveTiledStart()
    {
        buttonStart.toggle.isOn =true;
    }
}
