/// <summary>
/// Three game modes; Block, as member zero, is the default value.
/// </summary>
public enum GameModeType
{
    Block,
    Draw,
    AllFives
}
