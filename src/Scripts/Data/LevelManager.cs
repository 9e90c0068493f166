using System;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelManager", menuName = "ScriptableObject/LevelManager")]
public class LevelManager : ScriptableObject
{
    public Chapter[] chapters;
}

[Serializable]
public class Chapter
{
    public Level[] levels;
}
