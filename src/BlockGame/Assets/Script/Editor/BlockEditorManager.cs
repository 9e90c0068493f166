/*
 * Runs a level editor in which the user paints block types onto a grid of ButtonBlock cells,
 * places a start and an end, draws a path of neighbouring cells outward from the start, and marks
 * three path cells as stars before saving. The grid is held in two row-major arrays indexed [row,
 * column]: buttonBlocks for the cells and value for their block-type numbers. Each cell keeps
 * value current by calling SetBlock whenever its block changes. The flags isDrawPath and
 * isDrawStar decide how a cell click is handled. Levels are stored as text under the persistent
 * data folder, and can be reloaded, opened in a test scene or captured as an image.
 */
using LanletecLibrary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockEditorManager : MonoBehaviour
{
    public bool hasStart;
    public bool hasEnd;
    int level;
    int chapter;

    /// <summary>
    /// w counts columns and h counts rows, so the arrays are sized [h, w], and neighbour checks
    /// bound rows by h and columns by w.
    /// </summary>
    public int w;
    public int h;

    public GridLayoutGroup gridLayout;
    public ButtonBlock buttonBlockPrefab;
    public ButtonBlock[,] buttonBlocks;

    /// <summary>
    /// Block-type numbers per cell, written by SetBlock and serialized by PrintMatrix; SpawnGrid
    /// fills every cell with NORMAL.
    /// </summary>
    public int[,] value;

    Block[] blocks;

    /// <summary>
    /// Size of the grid's RectTransform, read once in Start; SpawnGrid fits the cells into it and
    /// IEGetImage sizes the screenshot from it.
    /// </summary>
    Vector2 gridSize;
    float cellSize;

    [Header("Button Controller")]

    public Button buttonLoad;
    public Button buttonCreate;
    public Button buttonDrawMap;
    public Button buttonDrawPath;
    public Button buttonSave;
    public Button buttonTestMap;
    public Button buttonChangeBlock;
    public Button buttonStar;

    public Text textNumberBlock;
    public Text textNumberStar;

    public InputField inputChapter;
    public InputField inputLevel;

    public GameObject panelNotification;
    public Button buttonImage;

    public PanelSelectTiled panelSelectTiled;
    public PanelCreateController panelCreate;

    public Block currentBlock;

    /// <summary>
    /// The cells that hold START and END; SetStart and SetEnd keep at most one of each by reverting
    /// the previous cell to the default block.
    /// </summary>
    public ButtonBlock blockStart;
    public ButtonBlock blockEnd;

    /// <summary>
    /// Path cells in drawing order; each cell's indexPath equals its position in this list, which
    /// CancelPath relies on to cut the path back.
    /// </summary>
    public List<ButtonBlock> listPath = new List<ButtonBlock>();
    /// <summary>
    /// Every cell spawned so far, kept so SpawnGrid can return the previous grid's cells to the
    /// pool; the Contains check stops a reused pooled instance from being listed twice.
    /// </summary>
    public List<ButtonBlock> listBlockSpawn = new List<ButtonBlock>();
    /// <summary>
    /// Starred path cells in the order chosen, capped at three by SetBlockStar; marker stars[i]
    /// sits on entry i.
    /// </summary>
    public List<ButtonBlock> listButtonStar = new List<ButtonBlock>();

    public bool isDrawPath;
    public bool isDrawStar;

    public int numberStar;
    public RectTransform[] stars;

    string pathSave;
    string parhSaveAsset;
    string pathImage;

    

    /// <summary>
    /// The NORMAL block, fetched by SpawnGrid; it fills new grids and replaces a start or end that
    /// has been superseded.
    /// </summary>
    Block blockDefault;

    // Start is called before the first frame update
    void Start()
    {

        // Levels are saved as <persistentDataPath>/Blocks/Levels/Chap<chapter>/<level>.txt, a path
        // built again in SaveFile, LoadMap and TestMap.
        pathSave = GetAndroidInternalFilesDir() + "/Blocks/Levels/";
        pathImage = GetAndroidInternalFilesDir() + "/Blocks/ImageLevels/";

        buttonCreate.onClick.AddListener(OnClickCreate);
        buttonSave.onClick.AddListener(OnClickSave);
        buttonDrawMap.onClick.AddListener(OnClickDrawMap);
        buttonDrawPath.onClick.AddListener(OnClickDrawPath);
        buttonLoad.onClick.AddListener(LoadMap);
        buttonTestMap.onClick.AddListener(TestMap);
        buttonChangeBlock.onClick.AddListener(ChangeBlock);
        buttonImage.onClick.AddListener(OnClickImage);
        buttonStar.onClick.AddListener(OnClickStar);


        // Save, path, map and star actions stay disabled until a grid exists and its start and end
        // are placed.
        buttonSave.interactable = false;
        buttonDrawPath.interactable = false;
        buttonDrawMap.interactable = false;
        buttonStar.interactable = false;
        // TestMap sets Context.currentLevel before it changes scene, so a positive value here
        // prefills the level field.
        if(Context.currentLevel > 0)
        {
            inputLevel.text = Context.currentLevel + "";
        }
        gridSize = gridLayout.GetComponent<RectTransform>().sizeDelta;
    }

    public string GetAndroidInternalFilesDir()
    {
        return Application.persistentDataPath;
    }

    #region StarState
    /// <summary>
    /// Toggles a cell in the star list. A listed cell is removed; an unlisted cell is added only
    /// while fewer than three are listed, so clicking a fourth cell does nothing. Afterwards the
    /// markers are laid out again, so removing the first of three stars moves the other two markers
    /// down one slot.
    /// </summary>
    public void SetBlockStar(ButtonBlock buttonBlock)
    {
        if (listButtonStar.Contains(buttonBlock))
        {
            listButtonStar.Remove(buttonBlock);
        }
        else
        {
            if (listButtonStar.Count < 3)
            {
                listButtonStar.Add(buttonBlock);
            }
        }
        numberStar = listButtonStar.Count;
        textNumberStar.text = "x " + numberStar;

        for(int i = 0; i < stars.Length; i++)
        {
            if (i < numberStar)
            {
                stars[i].gameObject.SetActive(true);
                // Setting transform.parent keeps the marker's world transform, so scale and local
                // position are set afterwards to seat it on the cell.
                stars[i].transform.parent = listButtonStar[i].transform;
                stars[i].transform.localScale = Vector3.one;
                stars[i].transform.localPosition = new Vector3(0, 1, 0);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
                
        }

        // Saving is allowed only with exactly three stars.
        buttonSave.interactable = numberStar == 3;
    }

    #endregion

    #region Events
    /// <summary>
    /// Stores the level and chapter that will name the saved file, then opens the size panel. A
    /// blank field only logs, and non-numeric text makes int.Parse throw.
    /// </summary>
    private void OnClickCreate()
    {
        if (string.IsNullOrEmpty(inputLevel.text))
        {
            Debug.Log("Level not valid");
            return;
        }
        else
        {
            level = int.Parse(inputLevel.text);
        }

        if (string.IsNullOrEmpty(inputChapter.text))
        {
            Debug.Log("Chapter not valid");
            return;
        }
        else
        {
            chapter = int.Parse(inputChapter.text);
        }


        panelCreate.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts an empty level of w columns by h rows. It drops the old path and stars, rebuilds the
    /// grid and returns to painting with START preselected, so the first painted cell becomes the
    /// start.
    /// </summary>
    public void CreateLevel(int w, int h)
    {
        this.w = w;
        this.h = h;

 
        // Path cells are not reset one by one here because SpawnGrid despawns every cell anyway.
        listPath.Clear();
        listButtonStar.Clear();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);

        }

        SpawnGrid(w, h);
        
        isDrawPath = false;
        isDrawStar = false;
        numberStar = 0;
        buttonSave.interactable = false;
        buttonDrawPath.interactable = false;
        buttonDrawMap.interactable = false;
        buttonStar.interactable = false;
        panelSelectTiled.gameObject.SetActive(true);
        panelSelectTiled.ActiveTiledStart();
    }


    private void OnClickSave()
    {

        buttonDrawPath.interactable = false;
        PrintMatrix();
        
    }

    /// <summary>
    /// Switches back to painting and discards the whole path; ClearAllPath also removes the
    /// highlights and re-applies each cell's block.
    /// </summary>
    private void OnClickDrawMap()
    {
        isDrawPath = false;
        isDrawStar = false;
        panelSelectTiled.gameObject.SetActive(true);

        ClearAllPath();
    }

    /// <summary>
    /// Lets blocks be repainted while the path is kept. Every cell becomes clickable, then the path
    /// cells are locked, because a paint click calls SetBlockData, and that would wipe a cell's
    /// indexPath.
    /// </summary>
    private void ChangeBlock()
    {
        for(int i =0; i < h; i++)
        {
            for(int j = 0; j < w; j++)
            {
                buttonBlocks[i, j].button.interactable = true;
            }
        }
        for(int i = 0; i < listPath.Count; i++)
        {
            listPath[i].button.interactable = false;
        }
        panelSelectTiled.gameObject.SetActive(true);
        isDrawPath = false;
        isDrawStar = false;
    }

    /// <summary>
    /// In star mode, clicks on path cells reach SetBlockStar through ButtonBlock, while clicks on
    /// other cells still go to BlockClick.
    /// </summary>
    private void OnClickStar()
    {
        isDrawPath = false;
        isDrawStar = true;
    }

    void SetStar()
    {
        
        isDrawStar = true;
        isDrawPath = false;
    }

    /// <summary>
    /// Enters path mode. Path cells stay clickable so a click can cut the path back. Every other
    /// cell loses its highlight and, being off the path, becomes unclickable. Then only the open
    /// neighbours of the start are enabled again, so blockStart must be set.
    /// </summary>
    private void OnClickDrawPath()
    {
        isDrawPath = true;
        isDrawStar = false;

        for (int i = 0; i < listPath.Count; i++)
        {
            listPath[i].button.interactable = true;
        }

        for(int i =0; i <h; i++)
        {
            for(int j = 0; j < w; j++)
            {
                buttonBlocks[i, j].SetCanBePath(false);
            }
        }

        ShowAvailableBlock((int)blockStart.pos.x, (int)blockStart.pos.y);
        panelSelectTiled.gameObject.SetActive(false);
        buttonDrawMap.interactable = true;
    }

    /// <summary>
    /// Serializes the level as three sections separated by '|'. The first holds the grid rows
    /// joined by '-', with each row's type numbers joined by ':'. The second and third hold the
    /// path cells and the star cells in list order, each encoded as row*100+column and joined by
    /// ':'. For example, row 3, column 5 becomes 305 and row 0, column 7 becomes 7, so the encoding
    /// decodes correctly only while a column is below 100.
    /// </summary>
    void PrintMatrix()
    {
        // result is a field, so it is emptied first to drop text from an earlier save.
        result = string.Empty;
        for (int i =0; i <h; i++)
        {
            if(i != 0)
            {
                result += "-";
            }
            for (int j = 0; j < w; j++)
            {
                if (j != 0)
                {
                    result += ":";
                }
                result += value[i, j];
            }
        }

        result += "|";
        for (int i = 0; i < listPath.Count; i++)
        {
            if(i != 0)
            {
                result += ":";
            }
            // pos holds (row, column) as floats, and whole-number floats print without decimals,
            // so row 3, column 5 appends "305".
            result += listPath[i].pos.x * 100 + listPath[i].pos.y;
        }

        result += "|";
        for (int i = 0; i < listButtonStar.Count; i++)
        {
            if (i != 0)
            {
                result += ":";
            }
            result += listButtonStar[i].pos.x * 100 + listButtonStar[i].pos.y;
        }

        Debug.Log("____________\n" + result);
        SaveFile(result);
    }

    /// <summary>
    /// Writes the text to the chapter's folder, creating the folder on first use; WriteAllText
    /// replaces any earlier file for the same level.
    /// </summary>
    public void SaveFile(string text)
    {
        string name = pathSave + "Chap" + chapter + "/" + level + ".txt";
        if (!Directory.Exists(pathSave + "Chap" + chapter +"/"))
        {
            Directory.CreateDirectory(pathSave + "Chap" + chapter + "/");
        }
        
          File.WriteAllText(name, text);

        panelNotification.SetActive(true);
        panelNotification.GetComponentInChildren<Text>().text = "SAVE file";
    }

    /// <summary>
    /// Checks the same fields as OnClickCreate, but also reports blanks on the notification panel,
    /// then rebuilds the editor from the saved file if it exists.
    /// </summary>
    public void LoadMap()
    {
        if (string.IsNullOrEmpty(inputLevel.text))
        {
            Debug.Log("Level not valid");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Level not valid";
            return;
        }
        else
        {
            level = int.Parse(inputLevel.text);
        }

        if (string.IsNullOrEmpty(inputChapter.text))
        {
            Debug.Log("Chapter not valid");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Chapter not valid";
            return;
        }
        else
        {
            chapter = int.Parse(inputChapter.text);
        }

        string text;

        string name = pathSave + "Chap" + chapter + "/" + level + ".txt";
        if (File.Exists(name))
        {
            text = File.ReadAllText(name);
            LoadLevel(text);
            Debug.Log(text);
        }
        else
        {
            Debug.LogError("File not found");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "File not found";
        }
    }

    /// <summary>
    /// Opens GameTestScene only when the level file exists, storing chapter and level in Context
    /// first so the next scene can find them.
    /// </summary>
    public void TestMap()
    {
        if (string.IsNullOrEmpty(inputLevel.text))
        {
            Debug.Log("Level not valid");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Level not valid";
            return;
        }
        else
        {
            level = int.Parse(inputLevel.text);
        }

        if (string.IsNullOrEmpty(inputChapter.text))
        {
            Debug.Log("Chapter not valid");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Chapter not valid";
            return;
        }
        else
        {
            chapter = int.Parse(inputChapter.text);
        }




        string name = pathSave + "Chap" + chapter + "/" + level + ".txt";
        if (File.Exists(name))
        {
            Context.currentChap = chapter;
            Context.currentLevel = level;
            Application.LoadLevel("GameTestScene");
        }
        else
        {
            Debug.LogError("File not found");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "File not found";
        }
    }

    /// <summary>
    /// Rebuilds the editor from the format PrintMatrix writes. The number of '-' rows gives the
    /// height and the ':' count of the first row gives the width, so "1:2:3-4:5:6" makes a
    /// 3-column, 2-row grid. CreateLevel takes (width, height), hence (col, row). Each cell is
    /// painted with SetBlockData, which through SetBlock refills value and registers the start and
    /// end again.
    /// </summary>
    void LoadLevel(string text)
    {
        Debug.Log(text);

        string[] line = text.Split('|');

        string mapString = line[0];
        int row = line[0].Split('-').Length;
        int col = line[0].Split('-')[0].Split(':').Length;

        Debug.Log(col + "x" + row);
        CreateLevel(col, row);
        // CreateLevel has just cleared isDrawPath, so path mode is turned back on for the restored
        // path.
        isDrawPath = true;

        string[] blockRows = mapString.Split('-');
        for (int i = 0; i < blockRows.Length; i++)
        {
            string[] blockCols = blockRows[i].Split(':');
            for (int j = 0; j < blockCols.Length; j++)
            {
                int typeValue = int.Parse(blockCols[j]);
                BLOCK_TYPE blockType = (BLOCK_TYPE)typeValue;

                buttonBlocks[i, j].SetBlockData(GameDB.Instance.blockDatabase.GetBlockByType(blockType));
            }
        }

        // Each entry is decoded back to row and column: 305 gives idY = 305 % 100 = 5 and idX =
        // (305 - 5) / 100 = 3. The section needs at least one entry, because an empty string makes
        // int.Parse throw and the tail lookup below reads listPath[Count - 1].
        string pathString = line[1];
        string[] blockPath = pathString.Split(':');

        for (int i = 0; i < blockPath.Length; i++)
        {
            int posPath = int.Parse(blockPath[i]);
            int idY = posPath % 100;
            int idX = (posPath - idY) / 100;
            
            buttonBlocks[idX, idY].SetPath(i);
            listPath.Add(buttonBlocks[idX, idY]);
        }

        

        // Highlights the open neighbours of the last path cell so drawing can continue from where
        // the saved path stopped.
        ShowAvailableBlock((int)listPath[listPath.Count - 1].pos.x, (int)listPath[listPath.Count - 1].pos.y);

        // The star section may be missing. Each star goes through SetBlockStar, so the cap of
        // three and the marker placement apply to loaded stars too.
        if(line.Length > 2)
        {
            Debug.Log("Block Star");
            string starString = line[2];
            string[] starBlock = starString.Split(':');
            for (int i = 0; i < starBlock.Length; i++)
            {
                int posStar = int.Parse(starBlock[i]);
                int idY = posStar % 100;
                int idX = (posStar - idY) / 100;

                Debug.Log(idX + ":" + idY);
                SetBlockStar(buttonBlocks[idX, idY]);
            }
        }
     
      

        // Loading leaves the editor in path mode with save enabled, whatever the star count.
        panelSelectTiled.gameObject.SetActive(false);
        buttonDrawMap.interactable = true;
        buttonSave.interactable = true;
        buttonStar.interactable = true;
    }

    private void OnClickImage()
    {
        StartCoroutine(IEGetImage());
    }

    /// <summary>
    /// Waits for the end of the frame so the rendered UI can be read back. It then captures a
    /// rectangle of gridSize plus 30 pixels, centred on the screen. For example, a 600x600 grid on
    /// a 1080x1920 screen gives a 630x630 read starting at (225, 645). The capture matches the grid
    /// only while the grid is drawn centred at that pixel size. The JPG is named by level alone.
    /// </summary>
    IEnumerator IEGetImage()
    {
        yield return new WaitForEndOfFrame();

        if (!Directory.Exists(pathImage))
        {
            Directory.CreateDirectory(pathImage);
        }

        Debug.Log(gridSize);
        Texture2D tex = new Texture2D((int)gridSize.x + 30, (int)gridSize.y + 30);

        tex.ReadPixels(new Rect(Screen.width / 2f - (((int)gridSize.x + 30) / 2f), (Screen.height / 2f - (((int)gridSize.y + 30) / 2f)), (int)gridSize.x + 30, (int)gridSize.y + 30), 0, 0);
        tex.Apply();

        byte[] bytes = tex.EncodeToJPG();
        // The texture is destroyed once encoded, so each capture does not leave a texture in
        // memory.
        Destroy(tex);

        File.WriteAllBytes(pathImage + level + ".jpg", bytes);
        panelNotification.SetActive(true);
        panelNotification.GetComponentInChildren<Text>().text = "Save Image";

    }

    #endregion



    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// Replaces the grid with width by height NORMAL cells. The cell size is the smaller of the two
    /// fits, so a 600x800 grid area with 6 columns and 10 rows gives min(100, 80) = 80, and the
    /// grid fills 480x800.
    /// </summary>
    public void SpawnGrid(int width, int height)
    {
        Debug.Log(width + "x" + height);
        this.w = width;
        this.h = height;
        cellSize = (gridSize.x / w) < (gridSize.y / h) ? (gridSize.x / w) : (gridSize.y / h);

        for(int i = 0; i < stars.Length; i++)
        {
            // Star markers are sized to half a cell so they fit on the cell they mark.
            stars[i].sizeDelta = new Vector2(cellSize/2, cellSize/2);
        }

        blockDefault = GameDB.Instance.blockDatabase.GetBlockByType(BLOCK_TYPE.NORMAL);

        for (int i = 0; i < listBlockSpawn.Count; i++)
        {
            // The previous grid's cells are detached before they go back to the pool, so they no
            // longer sit in the layout.
            listBlockSpawn[i].transform.parent = null;
            SimplePool.Despawn(listBlockSpawn[i].gameObject);
        }

        // A column constraint of width makes the layout wrap after w cells, matching the row-major
        // order in which cells are spawned below.
        gridLayout.constraintCount = width;
        gridLayout.cellSize = new Vector2(cellSize, cellSize);

        value = new int[h, w];
        buttonBlocks = new ButtonBlock[h, w];
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                value[i, j] = (int)BLOCK_TYPE.NORMAL;

                buttonBlocks[i, j] = SimplePool.Spawn(buttonBlockPrefab);
                buttonBlocks[i, j].name = "B_" + i + "-" + j;

                buttonBlocks[i, j].manager = this;
                // pos stores (row, column), which the neighbour checks and the save encoding both
                // use.
                buttonBlocks[i, j].pos = new Vector2(i, j);
                buttonBlocks[i, j].transform.parent = gridLayout.transform;
                buttonBlocks[i, j].transform.localScale = Vector3.one;
                // SetBlockData calls back into SetBlock, writing NORMAL into value again for this
                // cell.
                buttonBlocks[i, j].SetBlockData(blockDefault);
                
                if (!listBlockSpawn.Contains(buttonBlocks[i,j]))
                {
                    listBlockSpawn.Add(buttonBlocks[i, j]);
                }
            }
        }

        hasEnd = false;
        hasStart = false;
    }

    /// <summary>
    /// Undoes the whole path. Path cells are reset from last to first, the counters are zeroed and
    /// the highlights cleared. Finally every cell is re-applied with its own block, which removes
    /// its path number and makes it clickable again.
    /// </summary>
    public void ClearAllPath()
    {
        for (int i = listPath.Count - 1; i >= 0; i--)
        {
            listPath[i].Reset();
            listPath.RemoveAt(i);
        }

        if (textNumberBlock != null)
        {
            textNumberBlock.text = "0";
        }
        if(textNumberStar != null)
        {
            textNumberStar.text = "0";
        }


        for (int i = 0; i < listBlockCanBePath.Count; i++)
        {
            listBlockCanBePath[i].SetCanBePath(false);
        }

        listBlockCanBePath.Clear();

        // For start and end cells, re-applying their own block goes through CancelStart or
        // CancelEnd, then SetStart or SetEnd, which registers them again.
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                buttonBlocks[i, j].Reset();
            }
        }
    }

    /// <summary>
    /// Handles a click on a cell that is not on the path. In path mode the cell is appended as the
    /// next step, and the open neighbours around it are highlighted. Otherwise it is painted with
    /// the block chosen in the palette.
    /// </summary>
    public void BlockClick(ButtonBlock buttonBlock)
    {
        if (isDrawPath)
        {
            buttonBlock.SetPath(listPath.Count);

            listPath.Add(buttonBlock);
            ShowAvailableBlock((int)buttonBlock.pos.x, (int)buttonBlock.pos.y);

            // Star mode is offered only once the newest path cell is a neighbour of the end.
            buttonStar.interactable = listBlockCanEnd.Contains(buttonBlock);
                buttonSave.interactable = (numberStar == 3);


        }
        else
        {
            buttonBlock.SetBlockData(currentBlock);
        }

        textNumberBlock.text = "x" + listPath.Count;
    }

    #region Set Block
    /// <summary>
    /// Records the cell's type in value and registers it if it became a start or an end; every
    /// SetBlockData call ends here.
    /// </summary>
    public void SetBlock(ButtonBlock buttonBlock)
    {
        value[(int)buttonBlock.pos.x, (int)buttonBlock.pos.y] = (int)buttonBlock.block.blockType;

        if (buttonBlock.block.blockType == BLOCK_TYPE.START)
        {
            SetStart(buttonBlock);
        }
        else if (buttonBlock.block.blockType == BLOCK_TYPE.END)
        {
            SetEnd(buttonBlock);
        }
    }

    /// <summary>
    /// Called when the start cell is repainted. Without a start there is nothing to draw from or
    /// save, so both actions are disabled.
    /// </summary>
    public void CancelStart()
    {
        blockStart = null;
        buttonSave.interactable = false;
        buttonDrawPath.interactable = false;
    }

    public void CancelEnd()
    {
        blockEnd = null;
        buttonSave.interactable = false;
    }

    /// <summary>
    /// Cuts the path back so it ends just before indexPath. For a 5-cell path, clicking the cell
    /// with indexPath 2 resets entries 4, 3 and 2. Drawing then continues from entry 1, or from the
    /// start when the path is empty.
    /// </summary>
    public void CancelPath(int indexPath)
    {
        for (int i = listPath.Count - 1; i >= indexPath; i--)
        {
            listPath[i].Reset();
            listPath.RemoveAt(i);
        }
        if (listPath.Count > 0)
        {
            ButtonBlock button = listPath[listPath.Count - 1];
            ShowAvailableBlock((int)button.pos.x, (int)button.pos.y);
        }
        else
        {
            ShowAvailableBlock((int)blockStart.pos.x, (int)blockStart.pos.y);
        }
        if(listPath.Count > 0)
        {
            // Save is enabled here when the new tail is a neighbour of the end.
            buttonSave.interactable = listBlockCanEnd.Contains(listPath[listPath.Count - 1]);
        }
        else
        {
            buttonSave.interactable = false;
        }
    }

    /// <summary>
    /// Makes this cell the start. A different previous start is reverted to the default block,
    /// which runs CancelStart on the old cell before the new one is stored.
    /// </summary>
    public void SetStart(ButtonBlock buttonBlock)
    {
        if (blockStart != null && blockStart != buttonBlock)
        {
            blockStart.SetBlockData(blockDefault);
        }

        blockStart = buttonBlock;

        if (blockEnd != null)
        {
            buttonDrawPath.interactable = true;
        }
    }

    /// <summary>
    /// Same as SetStart for the end, and also stores the end's neighbours, which decide when star
    /// mode and saving open up.
    /// </summary>
    public void SetEnd(ButtonBlock buttonBlock)
    {
        if (blockEnd != null && blockEnd != buttonBlock)
        {
            blockEnd.SetBlockData(blockDefault);
        }

        blockEnd = buttonBlock;

        if (blockStart != null)
        {
            buttonDrawPath.interactable = true;
        }
        GetBlockEnd((int)buttonBlock.pos.x, (int)buttonBlock.pos.y);

    }

    /// <summary>
    /// Cells currently highlighted as possible next path steps, kept so the next call can clear
    /// them.
    /// </summary>
    public List<ButtonBlock> listBlockCanBePath = new List<ButtonBlock>();
    /// <summary>
    /// Highlights the cells that can extend a path ending at (posX, posY), after clearing the
    /// previous highlights.
    /// </summary>
    public void ShowAvailableBlock(int posX, int posY)
    {
        for (int i = 0; i < listBlockCanBePath.Count; i++)
        {
            listBlockCanBePath[i].SetCanBePath(false);
        }

        listBlockCanBePath.Clear();
        
        Debug.Log("Show Block: " + posX + "-" + posY);
        for (int i = 0; i < offSetX.Length; i++)
        {
            for (int j = 0; j < offSetY.Length; j++)
            {
                // |dx + dy| == 1 keeps only (-1,0), (1,0), (0,-1) and (0,1): diagonal offsets sum
                // to 0 or ±2, and (0,0) sums to 0.
                if ((Mathf.Abs(offSetX[i] + offSetY[j]) == 1) && posX + offSetX[i] >= 0
                    && posX + offSetX[i] < h
                    && posY + offSetY[j] >= 0 && posY + offSetY[j] < w)
                {
                    Debug.Log(posX + offSetX[i] + "-" + (posY + offSetY[j]) + buttonBlocks[posX + offSetX[i], posY + offSetY[j]].block.blockType.ToString()+":"+ buttonBlocks[posX + offSetX[i], posY + offSetY[j]].indexPath);
                    // Only NORMAL cells that are not yet on the path can become the next step.
                    if (buttonBlocks[posX + offSetX[i], posY + offSetY[j]].block.blockType == BLOCK_TYPE.NORMAL && 
                        buttonBlocks[posX + offSetX[i], posY + offSetY[j]].indexPath == -1)
                    {
                        buttonBlocks[posX + offSetX[i], posY + offSetY[j]].SetCanBePath(true);
                        listBlockCanBePath.Add(buttonBlocks[posX + offSetX[i], posY + offSetY[j]]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// NORMAL neighbours of the end cell; a path whose tail is in this list is considered to reach
    /// the end.
    /// </summary>
    public List<ButtonBlock> listBlockCanEnd = new List<ButtonBlock>();
    /// <summary>
    /// Uses the same four-neighbour test as ShowAvailableBlock but ignores indexPath, so neighbours
    /// already on the path still count.
    /// </summary>
    public void GetBlockEnd(int posX, int posY)
    {
        listBlockCanEnd.Clear();
        for (int i = 0; i < offSetX.Length; i++)
        {
            for (int j = 0; j < offSetY.Length; j++)
            {
                if ((Mathf.Abs(offSetX[i] + offSetY[j]) == 1) && posX + offSetX[i] >= 0 
                    && posX + offSetX[i] < h 
                    && posY + offSetY[j] >= 0 && posY + offSetY[j] < w && buttonBlocks[posX + offSetX[i], posY + offSetY[j]].block.blockType == BLOCK_TYPE.NORMAL)
                {
                    listBlockCanEnd.Add(buttonBlocks[posX + offSetX[i], posY + offSetY[j]]);
                }
            }
        }
    }
    #endregion




    /// <summary>
    /// Text built by PrintMatrix; offSetX and offSetY together give the 3x3 offsets that the
    /// neighbour tests filter.
    /// </summary>
    string result = string.Empty;
    int[] offSetX = new int[] { -1, 0, 1 };
    int[] offSetY = new int[] { -1, 0, 1 };
}
