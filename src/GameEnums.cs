/// <summary>
/// Fixed integer codes for a battle event, lifecycle stages 1000–1004, and x/y/z indices.
/// </summary>
public enum BattleEvent
{
    Attack = 10000,
}

public enum GameType
{
    START_UP = 1000,
    UNPACK = 1001,
    UPDATE = 1002,
    UPDATE_COMPLETE = 1003,
    RECYCLE = 1004,
}

public enum Zhou
{
    x = 0,
    y = 1,
    z = 2,
}
