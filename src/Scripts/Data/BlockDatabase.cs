using UnityEngine;

[CreateAssetMenu(fileName = "BlockDatabase", menuName = "ScriptableObject/BlockDatabase")]
public class BlockDatabase : ScriptableObject
{
    public Block[] blocks;

    public Block GetBlockByType(BLOCK_TYPE type)
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            if (blocks[i].blockType == type)
            {
                return blocks[i];
            }
        }
        return null;
    }
}
