public enum BLOCK_TYPE
{
    START = 0,
    END = 1,
    NORMAL = 2,
    LOCK = 3,
    PATH = 4,
    TRAP = 5
}
