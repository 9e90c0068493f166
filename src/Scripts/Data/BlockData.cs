#region Namespaces

using System;
using UnityEngine;

#endregion

[Serializable]
public class BlockData
{

    #region Public Fields

    public BLOCK_TYPE type;
    public Color colorEditor = Color.white;
    public Color colorIngame = Color.white;
    #endregion

}
