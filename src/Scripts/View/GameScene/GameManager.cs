using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public BlockManager blockManager;
}
