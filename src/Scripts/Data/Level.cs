using System;

// As BlockEditorManager saves it: matrix "rows-of-cells" ('-' between rows, ':' between cells),
// answer the path's cells as row*100+column split by ':', star the stars' cells the same way.
[Serializable]
public class Level
{
    public string matrix;
    public int width;
    public int height;
    public string answer;
    public int numberBlock;
    public string star;
}
