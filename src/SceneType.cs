/// <summary>
/// Four scene kinds; Loader, as member zero, is the default value.
/// </summary>
public enum SceneType
{
    Loader,
    GDPR,
    Menu,
    Game
}
