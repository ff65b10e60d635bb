/// <summary>
/// A GameEvent contract with a parameterless OnBoneyardTileArrive callback.
/// </summary>
[GameEvent]
public interface IBoneyardTileArrive
{
    void OnBoneyardTileArrive();
}
