/*
 * BlockManager variant that plays levels saved as text files under the persistent data path
 * instead of from the game database, and returns to the LevelEditor2 scene on back. Start defaults
 * the chapter and level to 1 and spawns directly. GetLevel builds a Level from the file, and
 * NextLevel advances while a file for the next number exists.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TestSceneController : BlockManager
{
    public Button buttonBack;

    string pathSave;

    string parhSaveAsset;

    string pathImage;

    int currentLevel;
    public override void Start()
    {
        pathSave = GetAndroidInternalFilesDir() + "/Blocks/Levels/";
        pathImage = GetAndroidInternalFilesDir() + "/Blocks/ImageLevels/";
        if (Context.currentLevel == 0)
        {
            Context.currentLevel = 1;
        }
        if (Context.currentChap == 0)
        {
            Context.currentChap = 1;
        }
        buttonBack.onClick.AddListener(OnClickBack);
        blockDatabase = Singleton<GameDB>.Instance.blockDatabase;
        if (blockDatabase == null)
            Debug.Log("Blockdatabase null");
        StartCoroutine(IESpawnLevel(Context.currentLevel > 0 ? Context.currentLevel : 1));
    }

    public string GetAndroidInternalFilesDir()
    {
        return Application.persistentDataPath;
    }

    void OnClickBack()
    {
        Application.LoadLevel("LevelEditor2");
    }

    /// <summary>
    /// The file text is matrix|answer|star, with the star part optional. Height is the number of
    /// '-' rows, width is the ':' count of the first row, and numberBlock is the number of answer
    /// entries. An empty file leaves the new Level's fields at their defaults.
    /// </summary>
    public override void GetLevel(int lv)
    {
        level = new Level();
        var matrix = File.ReadAllText(pathSave + "Chap"+ Context.currentChap + "/" + lv + ".txt");

        if (!string.IsNullOrEmpty(matrix))
        {
            var splitString = matrix.Split('|');
            level.matrix = splitString[0];
            level.height = splitString[0].Split('-').Length;
            level.width = splitString[0].Split('-')[0].Split(':').Length;
            level.answer = splitString[1];
            level.numberBlock = splitString[1].Split(':').Length;
            if (splitString.Length > 2)
            {
                level.star = splitString[2];
            }
        }
    }

    /// <summary>
    /// Wraps to level 1 when no file exists for the next level number in the current chapter.
    /// </summary>
    public override void NextLevel()
    {
        currentLevel = Context.currentLevel;
        currentLevel++;
        if (File.Exists(pathSave +"Chap"+Context.currentChap +"/"+currentLevel + ".txt"))
        {
            Context.currentLevel = currentLevel;
        }
        else
        {
            Context.currentLevel = 1;
        }
        SpawnLevel(Context.currentLevel);
    }
}
