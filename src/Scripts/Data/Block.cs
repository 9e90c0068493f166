/*
 * Serializable data for one block type: its type, its editor sprite, and its editor and in-game
 * tint colors.
 */
#region Namespaces

using System;
using UnityEngine;

#endregion

[Serializable]
public class Block
{

    #region Public Fields

    public BLOCK_TYPE blockType;
    public Sprite imageInEditor;
    public Color colorEditor = Color.white;
    public Color colorIngame = Color.white;
    #endregion

}
