/*
 * Runs a grid path puzzle. IESpawnLevel parses the level's matrix into a pooled grid of
 * BlockController cells, reveals them, places the start and end markers and the stars, and decodes
 * the hint answer. Player clicks then go through ChangeBlock, which extends or truncates listPath.
 * ShowAvailableBlock limits the next click to the four orthogonal NORMAL or END neighbors of the
 * path head, and CheckWin records whether END is adjacent. ClickEnd decides a win or a loss from
 * that flag and the move count. ShowHint rebuilds the path along the stored answer one paid step
 * at a time. panelNonClick blocks input while the spawn, win and lose coroutines run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZalviLio;

public class BlockManager : Singleton<BlockManager>
{
    /// <summary>
    /// Level being played; Start sets it and GetLevel replaces it on every spawn.
    /// </summary>
    public Level level;

    /// <summary>
    /// Cells currently offered as the next step, kept so ShowAvailableBlock can switch them back
    /// off before it marks a new set.
    /// </summary>
    public List<BlockController> listBlockCanBePath = new List<BlockController>();
    /// <summary>
    /// Cells placed as PATH in click order, not counting the start cell; ChangeBlock and
    /// ClearAllPath truncate this list.
    /// </summary>
    [HideInInspector]
    public List<BlockController> listPath = new List<BlockController>();

    public int startLevel;

    /// <summary>
    /// TRAP cells of the current level, refilled on each spawn so their traps are shown before
    /// play.
    /// </summary>
    [HideInInspector]
    public List<BlockController> listBlockTrap = new List<BlockController>();

    public Text textLevel;
    public Text textNumberBlock;
    public Text textNumberStar;
    public Canvas canvas;
    public GridLayoutGroup gridLayout;
    /// <summary>
    /// Upper limit on the cell edge, applied before the grid spacing is subtracted.
    /// </summary>
    public float maxCellSize;

    protected BlockDatabase blockDatabase;
    /// <summary>
    /// Row and column offsets; when paired and filtered by |dx + dy| == 1 they yield exactly the
    /// four orthogonal neighbors (-1,0), (0,-1), (0,1) and (1,0).
    /// </summary>
    int[] offSetX = new int[] { -1 , 0, 1};
    int[] offSetY = new int[] { -1 , 0, 1};
    /// <summary>
    /// Number of columns (w) and rows (h) in the current level.
    /// </summary>
    int w;
    int h;
    public BlockController blockPrefab;
    public BlockController blockStartPrefab;
    public BlockController blockEndPrefab;

    
    /// <summary>
    /// markerStart also acts as the character marker: it follows the path head and plays the Win
    /// and Lose animations on its first child.
    /// </summary>
    public GameObject markerEnd;
    public GameObject markerStart;
    public BlockController blockStart;
    public BlockController blockEnd;
    /// <summary>
    /// Cells indexed [row, column]; each cell's pos stores (row, column) as (x, y).
    /// </summary>
    public BlockController[,] blockMatrix;

    public GameObject panelNotification;

    public GameObject panelIntro;

    public TutController tutChap1;
    public TutChap2Controller tutChap2;

    public RectTransform[] stars;
    public Image character;

    public Sprite spriteLeft;
    public Sprite spriteRight;
    public Sprite spriteUp;
    public Sprite spriteDown;

    /// <summary>
    /// Parsed cell type codes, in the same [row, column] layout as blockMatrix.
    /// </summary>
    public int[,] value;
    /// <summary>
    /// Head of the path: the start cell, the last cell of listPath, or END after a win.
    /// </summary>
    BlockController currentBlockPath;
    int numberBlock;
    /// <summary>
    /// Caches CheckWin for the current head so ClickEnd can read it directly.
    /// </summary>
    bool canWin = false;

    public GameObject panelNonClick;
    public PanelComplete panelComplete;
    public PanelLose panelLose;

    public Button buttonPause;
    public GameObject panelPause;
    public Button buttonHint;
    public Button buttonRestart;
    [HideInInspector]
    public int indexHint = 0;
    [HideInInspector]
    public Vector2[] listHint;

    [HideInInspector]
    public int numberStar;

    public int testChap;
    public int testLevel;
    /// <summary>
    /// When set, GetLevel and the tutorial checks use testChap and testLevel instead of Context.
    /// </summary>
    public bool isTest;
    Vector2 gridSize;
    float cellSize;
    Block block;
    bool hasTrap;
    Vector2 hintPos;
    /// <summary>
    /// Loads the level from Context and starts spawning. A currentLevel of 0 or less is treated as
    /// level 1, both for the array index and for the spawn. currentChap must be at least 1.
    /// </summary>
    public virtual void Start()
    {
        buttonPause.onClick.AddListener(OnClickBack);
       
        blockDatabase = Singleton<GameDB>.Instance.blockDatabase;
        if (blockDatabase == null)
            Debug.Log("Blockdatabase null");
        level = Singleton<GameDB>.Instance.levelManager.chapters[Context.currentChap - 1].levels[ Context.currentLevel - 1 >=0? Context.currentLevel -1 :0];
        StartCoroutine(IESpawnLevel(Context.currentLevel > 0 ? Context.currentLevel : 1));
    }
    void OnClickBack()
    {
        panelPause.SetActive(true);
    }

    public void SpawnLevel(int lv)
    {
        StartCoroutine(IESpawnLevel(lv));
    }

    /// <summary>
    /// Shows an interstitial first once DataManager.GetCurrentLevel(1) exceeds 3, then respawns the
    /// same level.
    /// </summary>
    public void Restart()
    {
        if (DataManager.GetCurrentLevel(1) > 3)
        {
            PersistentSingleton<GoogleAds>.Instance.ShowInterstitialAds();
        }
        StartCoroutine(IESpawnLevel(Context.currentLevel));
    }

    /// <summary>
    /// Advances within the current chapter and wraps to level 1 of the same chapter after its last
    /// level; for example, with 20 levels, level 20 goes to 1.
    /// </summary>
    public virtual void NextLevel()
    {
        if (Context.currentLevel < Singleton<GameDB>.Instance.levelManager.chapters[Context.currentChap - 1].levels.Length)
        {
            Context.currentLevel++;
        }
        else
        {
            Context.currentLevel = 1;
        }
        SpawnLevel(Context.currentLevel);
    }

    /// <summary>
    /// lv is 1-based; test mode ignores it.
    /// </summary>
    public virtual void GetLevel(int lv)
    {
        if (isTest)
            level = Singleton<GameDB>.Instance.levelManager.chapters[testChap - 1].levels[testLevel - 1];
        else
            level = Singleton<GameDB>.Instance.levelManager.chapters[Context.currentChap - 1].levels[lv - 1];
    }

    /// <summary>
    /// Rebuilds the whole board for level lv. Input stays blocked and the hint and restart buttons
    /// stay hidden until the cells are revealed, the markers and stars are placed and the hints are
    /// decoded.
    /// </summary>
    public IEnumerator IESpawnLevel(int lv)
    {
        FirebaseAnalystic.LogEventPlayLevel(Context.currentChap, lv);
        panelNonClick.SetActive(true);
        hasTrap = false;
        listBlockTrap.Clear();
        GetLevel(lv);
        
       


        // Each spawn resets the character to face down.
        character.sprite = spriteDown;
        buttonHint.gameObject.SetActive(false);

        // buttonRestart is optional and is null-checked wherever it is used.
        if (buttonRestart != null)
        {
            buttonRestart.gameObject.SetActive(false);
        }

        textNumberBlock.text = "?";
        markerStart.SetActive(false);
        markerEnd.SetActive(false);
        textLevel.text = "level " + lv;
        w = level.width;
        h = level.height;

        // The grid is stretched to the canvas width less 50 units and keeps its height. The cell
        // edge is the smaller of width/w and height/h, capped at maxCellSize, minus the horizontal
        // spacing. Example: a 1030 by 1200 grid for 5 columns and 6 rows gives min(206, 200) =
        // 200, then 200 minus the spacing if 200 is under the cap.
        gridSize = gridLayout.GetComponent<RectTransform>().sizeDelta;
        gridSize.x = canvas.GetComponent<RectTransform>().sizeDelta.x - 50; 
        gridLayout.GetComponent<RectTransform>().sizeDelta = gridSize;

        cellSize = gridSize.x / w < gridSize.y / h ? gridSize.x / w : gridSize.y / h;
        cellSize = cellSize > maxCellSize ? maxCellSize : cellSize;
        cellSize = cellSize - gridLayout.spacing.x;

        // Stars are sized to one cell and hidden until the level's star list places them.
        for (int i = 0; i < stars.Length; i++ )
        {
            stars[i].sizeDelta = new Vector2(cellSize, cellSize);
            stars[i].gameObject.SetActive(false);
        }

        gridLayout.constraintCount = w;
        gridLayout.cellSize = new Vector2(cellSize, cellSize);

        // Reallocated on each spawn because the board size changes between levels.
        value = new int[h, w];

        // The matrix text separates rows with '-' and cells with ':', so "a:b:c-d:e:f" is 2 rows
        // by 3 columns. It must hold at least h rows of w integers, or indexing or int.Parse
        // throws.
        string[] stringRow = level.matrix.Split('-');
        for (int i = 0; i < h; i++)
        {
            string[] stringCol = stringRow[i].Split(':');
            for (int j = 0; j < w; j++)
            {
                value[i, j] = int.Parse(stringCol[j]);
               
            }
        }

        // The previous board's cells return to the pool, detached first so they leave the grid
        // layout.
        if (blockMatrix != null)
        {
            for (int i = 0; i < blockMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < blockMatrix.GetLength(1); j++)
                {
                    if (blockMatrix[i, j] != null)
                    {
                        blockMatrix[i, j].transform.SetParent(null);
                        SimplePool.Despawn(blockMatrix[i, j].gameObject);
                    }
                }

            }
        }
        // START and END cells come from their own prefabs and are remembered; every other code
        // uses the plain prefab.
        blockMatrix = new BlockController[h, w];
        for (int i = 0; i < h; i++)
        {
            
            for (int j = 0; j < w; j++)
            {
                if (value[i,j] == (int)BLOCK_TYPE.START)
                {

                    blockMatrix[i, j] = SimplePool.Spawn<BlockController>(blockStartPrefab);
                    blockStart = blockMatrix[i, j];
                    markerStart.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
                }
                else if (value[i,j] == (int)BLOCK_TYPE.END)
                {
                    blockMatrix[i, j] = SimplePool.Spawn<BlockController>(blockEndPrefab);
                    blockEnd = blockMatrix[i, j];
                    markerEnd.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
                }
                else
                {
                    blockMatrix[i, j] = SimplePool.Spawn <BlockController>(blockPrefab);
                }
                blockMatrix[i, j].transform.SetParent(gridLayout.transform);
                blockMatrix[i, j].transform.localScale = Vector3.one;
                blockMatrix[i, j].transform.localPosition = Vector3.zero;
                blockMatrix[i, j].blockManager = this;
                // A PATH code in the level data gets NORMAL block data, so the board starts with
                // no placed path.
                if (value[i, j] == (int)BLOCK_TYPE.PATH)
                {
                    block = blockDatabase.GetBlockByType(BLOCK_TYPE.NORMAL);
                }
                else
                {
                    block = blockDatabase.GetBlockByType((BLOCK_TYPE)value[i, j]);
                }


                blockMatrix[i, j].pos = new Vector2(i, j);
                blockMatrix[i, j].SetBlockData(block);
                // -1 marks a cell as not on the path.
                blockMatrix[i, j].indexPath = -1;
                // The head begins at the START cell.
                if (value[i, j] == (int)BLOCK_TYPE.START)
                {
                    currentBlockPath = blockMatrix[i, j];
                }

                if(value[i, j] == (int)BLOCK_TYPE.TRAP)
                {
                    listBlockTrap.Add(blockMatrix[i, j]);
                }
                // Cells are hidden here and revealed one by one below.
                blockMatrix[i, j].DisableRender();
            }
        }

        
        // Reveal pass: each non-LOCK cell appears after 0.1 s and pops at 1.2 scale for 0.05 s, so
        // 30 open cells take about 4.5 s. LOCK cells stay hidden. Only revealed cells get
        // starIndex reset to -1, before the stars are bound below.
        for (int i = 0; i < h; i++)
        {

            for (int j = 0; j < w; j++)
            {
                if(blockMatrix[i,j].block.blockType != BLOCK_TYPE.LOCK)
                {
                    yield return new WaitForSeconds(0.1f);
                    blockMatrix[i, j].EnableRender();
                    blockMatrix[i, j].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                    yield return new WaitForSeconds(0.05f);
                    blockMatrix[i, j].transform.localScale = new Vector3(1f, 1f, 1f);
                    blockMatrix[i, j].starIndex = -1;
                }
                
            }
        }

        // The chapter 2 tutorial shows once. In normal play its flag is set when it spawns; in
        // test mode the flag is left unset.
        if (!DataManager.IsShowIntro(2))
        {
            if (isTest)
            {
                if(testChap ==2 && testLevel == 1)
                {
                    SimplePool.Spawn<TutChap2Controller>(tutChap2);
                }
            }
            else
            {
                if (Context.currentChap == 2)
                {
                    SimplePool.Spawn<TutChap2Controller>(tutChap2);
                    DataManager.SetShowIntro(2);
                }
                   
            }
        }

        // Traps are shown and given an extra second before the markers appear.
        if (listBlockTrap.Count >0)
        {
            for (int i = 0; i < listBlockTrap.Count; i++)
            {
                listBlockTrap[i].ShowTrap();
            }
            yield return new WaitForSeconds(1f);

        }
        yield return new WaitForSeconds(0.5f);

        // Marker and star positions copy the cells' world positions. This runs after the reveal
        // waits, when the grid layout has had frames to place the cells.
        markerStart.transform.position = blockStart.transform.position;
        markerStart.SetActive(true);

        markerEnd.transform.position = blockEnd.transform.position;
        markerEnd.SetActive(true);

        // The counter shows numberBlock + 1 because stepping onto END also uses a move; for
        // example, numberBlock 4 shows 5.
        textNumberBlock.text = "" + (level.numberBlock + 1);
        ShowAvailableBlock((int)currentBlockPath.pos.x, (int)currentBlockPath.pos.y);
        numberBlock = level.numberBlock;
        canWin = false;

        indexHint = 0;
        // Each answer entry is row * 100 + column, and entries are joined by ':'. For example, 305
        // gives y = 305 % 100 = 5 and x = (305 - 5) / 100 = 3. END is appended so the final hint
        // finishes the level.
        string[] hintString = level.answer.Split(':');
        listHint = new Vector2[hintString.Length + 1];
        for (int i = 0; i < hintString.Length; i++)
        {
            listHint[i] = new Vector2();
            listHint[i].y = int.Parse(hintString[i]) % 100;
            listHint[i].x = (int.Parse(hintString[i]) - listHint[i].y) / 100;
            
            
        }
        listHint[listHint.Length - 1] = blockEnd.pos;
        listPath.Clear();

        numberStar = 0;
        textNumberStar.text = "0";
        // Star entries use the same row * 100 + column encoding. Entry i binds stars[i] to that
        // cell, so a level can list at most stars.Length entries.
        if(!string.IsNullOrEmpty(level.star))
        {
            string[] starIndex = level.star.Split(':');

            for (int i = 0; i < starIndex.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                int y = int.Parse(starIndex[i]) % 100;
                int x = (int.Parse(starIndex[i]) - y) / 100;

                stars[i].transform.position = blockMatrix[x, y].transform.position;
                blockMatrix[x, y].starIndex = i;
            }
        }
        
        buttonHint.gameObject.SetActive(true);

        if (buttonRestart != null)
        {
            buttonRestart.gameObject.SetActive(true);
        }
        panelNonClick.SetActive(false);

        // The chapter 1 tutorial shows once and starts only after input is unblocked.
        if (!DataManager.IsShowIntro(1))
        {
            if (isTest)
            {
                if(testChap ==1 && testLevel == 1)
                {
                    SimplePool.Spawn<TutController>(tutChap1);
                }
            }
            else
            {
                if (Context.currentChap== 1)
                {
                    SimplePool.Spawn<TutController>(tutChap1);
                    DataManager.SetShowIntro(1);
                }
            }
        }

    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Handles a click on a cell. A PATH cell truncates the path from its indexPath onward,
    /// reverting those cells to NORMAL and re-showing their stars. Any other cell is appended while
    /// room remains; otherwise the out-of-moves warning shows. Afterwards the head marker and the
    /// counters are refreshed.
    /// </summary>
    public void ChangeBlock(BlockController blockController)
    {
        block = blockController.block;    
        if(block.blockType == BLOCK_TYPE.PATH)
        {
            int lengthList = blockController.indexPath;
            block = blockDatabase.GetBlockByType(BLOCK_TYPE.NORMAL);
            // Example: with path A, B, C, D, a click on B (index 1) reverts D, C and B and leaves
            // A as the head.
            for (int i = listPath.Count - 1; i >= lengthList; i--)
            {
                if(listPath[i].starIndex != -1)
                {
                    numberStar--;
                    stars[listPath[i].starIndex].gameObject.SetActive(true);
                }

                listPath[i].SetBlockData(block);
               
            }
            listPath.RemoveRange(lengthList, listPath.Count - lengthList);
            if (listPath.Count > 0)
            {
                currentBlockPath = listPath[listPath.Count - 1];
                // Facing is recomputed from the new head's predecessor, or from the start cell
                // when only one cell remains.
                if (listPath.Count - 1 > 0)
                {
                    ChangeDirection(listPath[listPath.Count - 2].pos, currentBlockPath.pos);
                }
                else
                {
                    ChangeDirection(blockStart.pos, currentBlockPath.pos);
                }
            }
            else
            {
                currentBlockPath = blockStart;
                ResetDirection();
            }
            ShowAvailableBlock((int)currentBlockPath.pos.x, (int)currentBlockPath.pos.y);
            canWin = CheckWin((int)currentBlockPath.pos.x, (int)currentBlockPath.pos.y);
        }
        else if (listPath.Count <= level.numberBlock) 
        {
            // Appending is allowed while the path holds at most numberBlock cells, so up to
            // numberBlock + 1 cells fit, yet ClickEnd wins only with exactly numberBlock.
            block = blockDatabase.GetBlockByType(BLOCK_TYPE.PATH);

            // Facing is computed from the old head before the head moves.
            ChangeDirection(currentBlockPath.pos, blockController.pos);
            currentBlockPath = blockController;
            ShowAvailableBlock((int)currentBlockPath.pos.x, (int)currentBlockPath.pos.y);
            numberBlock--;
            
            blockController.SetBlockData(block);
            // The cell's list position is passed to SetBlockIndex; the truncation branch above
            // reads indexPath as that position.
            blockController.SetBlockIndex(listPath.Count);
            listPath.Add(blockController);

            
            if (blockController.starIndex != -1)
            {
                numberStar++;
                stars[blockController.starIndex].gameObject.SetActive(false);
            }
            canWin = CheckWin((int)currentBlockPath.pos.x, (int)currentBlockPath.pos.y);
        }
        else
        {
            canWin = false;
            textNumberBlock.GetComponent<Animator>().Play("Warning");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Out of moves";
        }
        markerStart.transform.position = currentBlockPath.transform.position;
        // Moves left include the END step, matching the initial numberBlock + 1.
        textNumberBlock.text = "" + (level.numberBlock + 1 - listPath.Count);
        textNumberStar.text = "" + numberStar;
    }

    /// <summary>
    /// Picks the character sprite from the step direction. x is the row, so a smaller row faces up
    /// and a larger row faces down. Moving left reuses the right sprite, mirrored by a -1 x scale.
    /// Equal positions leave the sprite unchanged.
    /// </summary>
    void ChangeDirection(Vector2 startPos, Vector2 endPos)
    {
        if (startPos.x > endPos.x)
        {
            character.sprite = spriteUp;
            character.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (startPos.x < endPos.x)
        {
            character.sprite = spriteDown;
            character.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (startPos.y < endPos.y)
        {
            character.sprite = spriteRight;
            character.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (startPos.y > endPos.y)
        {
            character.sprite = spriteRight;
            character.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public void ResetDirection()
    {
        character.sprite = spriteDown;
        character.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void ShowNotificationNotValid()
    {
        panelNotification.SetActive(true);
        panelNotification.GetComponentInChildren<Text>().text = "Not valid move";
    }

    public void ShowNotificationNotEnoughMove()
    {
        panelNotification.SetActive(true);
        panelNotification.GetComponentInChildren<Text>().text = "You have to use all moves";
    }

    /// <summary>
    /// Decides a click on END. With canWin set (END adjacent to the head), exactly numberBlock path
    /// cells win and fewer lose; without canWin the move is rejected. For example, numberBlock 4
    /// with 3 path cells next to END is a loss.
    /// </summary>
    public void ClickEnd()
    {
        if (listPath.Count <= level.numberBlock)
        {
            if (canWin)
            {
                if (listPath.Count < level.numberBlock)
                {
                    textNumberBlock.GetComponent<Animator>().Play("Warning");
                    ShowNotificationNotEnoughMove();
                    Lose(null);
                }
                else
                {
                    Debug.Log("WIN");
                    textNumberBlock.text = "0";
                    StartCoroutine(IEWin());
                }
            }
            else
            {
                ShowNotificationNotValid();
            }
        }
        else
        {
            textNumberBlock.GetComponent<Animator>().Play("Warning");
            panelNotification.SetActive(true);
            panelNotification.GetComponentInChildren<Text>().text = "Out of moves";
        }
    }

    /// <summary>
    /// Win analytics are logged only when the stored level for this chapter equals the one being
    /// played. The head jumps to END; after 0.2 s and the 1 s Win animation, the complete panel
    /// receives the star count.
    /// </summary>
    IEnumerator IEWin()
    {
        if (DataManager.GetCurrentLevel(Context.currentChap) == Context.currentLevel)
        {
            FirebaseAnalystic.LogEventWinLevel(Context.currentChap, Context.currentLevel);
        }
        panelNonClick.SetActive(true);
        ChangeDirection(currentBlockPath.pos, blockEnd.pos);
        currentBlockPath = blockEnd;
        
        markerEnd.SetActive(false);
        markerStart.transform.position = currentBlockPath.transform.position;
        yield return new WaitForSeconds(0.2f);
        character.sprite = spriteDown;
        markerStart.transform.GetChild(0).GetComponent<Animator>().Play("Win");
        yield return new WaitForSeconds(1f);
        
        panelComplete.gameObject.SetActive(true);
        panelComplete.SetStar(numberStar);
        panelNonClick.SetActive(false);
    }

    /// <summary>
    /// block is the cell that caused the loss, or null when called from ClickEnd. When a cell is
    /// given, the marker moves onto it and IELose replays its trap for 1.2 s.
    /// </summary>
    public void Lose(BlockController block)
    {
        if (block != null)
        {
            markerStart.transform.position = block.transform.position;
        }
        StartCoroutine(IELose(block));
    }

    IEnumerator IELose(BlockController block)
    {
        if (DataManager.GetCurrentLevel(Context.currentChap) == Context.currentLevel)
        {
            FirebaseAnalystic.LogEventLoseLevel(Context.currentChap, Context.currentLevel);
        }
        panelNonClick.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        character.sprite = spriteDown;
        if (block != null)
        {
            block.ResetBlock();
            block.ShowTrap();
            yield return new WaitForSeconds(1.2f);
            block.ResetBlock();
        }
        markerStart.transform.GetChild(0).GetComponent<Animator>().Play("Lose");
        yield return new WaitForSeconds(1f);
        panelLose.gameObject.SetActive(true);
        panelNonClick.SetActive(false);
    }

    /// <summary>
    /// Each paid hint keeps the first indexHint path cells, drops the rest, then applies the next
    /// answer step. A NORMAL target goes through ChangeBlock; anything else, such as END as the
    /// last entry, goes to ClickEnd. The first hint also zeroes the star count and shows every
    /// star.
    /// </summary>
    public void ShowHint()
    {
        // Requires more than 20 coins and then charges 20; otherwise it offers the shop.
        if(DataManager.Coin > 20)
        {
            if (indexHint == 0)
            {
                numberStar = 0;
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].gameObject.SetActive(true);
                }
            }

            ClearAllPath();
            textNumberStar.text = "" + numberStar;
            // The target is read before indexHint advances, so the next hint keeps one more path
            // cell.
            hintPos = listHint[indexHint++];
            if (blockMatrix[(int)hintPos.x, (int)hintPos.y].block.blockType == BLOCK_TYPE.NORMAL)
            {
                ChangeBlock(blockMatrix[(int)hintPos.x, (int)hintPos.y]);
                blockMatrix[(int)hintPos.x, (int)hintPos.y].SetBeHint();
            }
            else
            {
                ClickEnd();
            }

            DataManager.Coin -= 20;
            FirebaseAnalystic.LogEventUseCoin("hint", 20);
            PanelCoinController panelCoinController = FindObjectOfType<PanelCoinController>();
            panelCoinController.RefreshCoin();
            
        }
        else
        {
            MMNotification.ShowConfirm().SetupContent("Not enough coins.\nBuy some?", "Yes", "No", () =>
              {
                  Singleton<GUIManager>.Instance.ShowShop();
              });
        }
    }
    /// <summary>
    /// Truncates listPath to its first indexHint cells, reverting the dropped cells to NORMAL and
    /// re-showing their stars, then recounts stars over the remaining cells and resets the head.
    /// For example, indexHint 2 with a 5-cell path removes 3 cells.
    /// </summary>
    void ClearAllPath()
    {
        block = blockDatabase.GetBlockByType(BLOCK_TYPE.NORMAL);
        for (int i = indexHint; i < listPath.Count; i++)
        {
            if (listPath[i].starIndex != -1)
            {
                stars[listPath[i].starIndex].gameObject.SetActive(true);
            }
            listPath[i].SetBlockData(block);
            
        }
        listPath.RemoveRange(indexHint, listPath.Count - indexHint);
        
        if (listPath.Count > 0)
            currentBlockPath = listPath[listPath.Count - 1];
        else
            currentBlockPath = blockStart;

        int starCount = 0;
        for (int i = 0; i < listPath.Count; i++)
        {
            if (listPath[i].starIndex != -1)
            {
                starCount++;
                stars[listPath[i].starIndex].gameObject.SetActive(false);
            }
        }
        numberStar = starCount;
        textNumberBlock.text = "" + (level.numberBlock + 1 - listPath.Count);
    }
    /// <summary>
    /// Switches off the previous clickable set, then enables each in-bounds orthogonal neighbor of
    /// (posX, posY) that is NORMAL or END. posX is bounded by h (rows) and posY by w (columns); at
    /// (0, 0) only (1, 0) and (0, 1) pass the bounds check.
    /// </summary>
    public void ShowAvailableBlock(int posX, int posY)
    {
        for (int i = 0; i < listBlockCanBePath.Count; i++)
        {
            listBlockCanBePath[i].SetBlockCanClick(false);
        }
        listBlockCanBePath.Clear();
        for (int i = 0; i < offSetX.Length; i++)
        {
            for (int j = 0; j < offSetY.Length; j++)
            {
                if (Mathf.Abs(offSetX[i] + offSetY[j]) == 1&& (posX + offSetX[i] >= 0 && posX + offSetX[i] < h && posY + offSetY[j] >= 0 && posY + offSetY[j] < w) )
                {
                    if (blockMatrix[posX + offSetX[i], posY + offSetY[j]].block.blockType == BLOCK_TYPE.NORMAL 
                        || blockMatrix[posX + offSetX[i], posY + offSetY[j]].block.blockType == BLOCK_TYPE.END )
                    {
                        blockMatrix[posX + offSetX[i], posY + offSetY[j]].SetBlockCanClick(true);
                        listBlockCanBePath.Add(blockMatrix[posX + offSetX[i], posY + offSetY[j]]);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns true when any in-bounds orthogonal neighbor of the head is END, using the same
    /// neighbor filter as ShowAvailableBlock.
    /// </summary>
    bool CheckWin(int posX, int posY)
    {
       
        for (int i = 0; i < offSetX.Length; i++)
        {
            for (int j = 0; j < offSetY.Length; j++)
            {
                if (Mathf.Abs(offSetX[i] + offSetY[j]) == 1 && (posX + offSetX[i] >= 0 && posX + offSetX[i] < h && posY + offSetY[j] >= 0 && posY + offSetY[j] < w))
                {
                    if (blockMatrix[posX + offSetX[i], posY + offSetY[j]].block.blockType == BLOCK_TYPE.END)
                    {
                        Debug.Log("<color=yellow>CAN WIN</color>");
                        return true;
                    }
                }
            }
        }
        return false;

    }
}
