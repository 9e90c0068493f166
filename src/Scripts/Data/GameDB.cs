using UnityEngine;

public class GameDB : Singleton<GameDB>
{
    public BlockDatabase blockDatabase;
    public LevelManager levelManager;
}
