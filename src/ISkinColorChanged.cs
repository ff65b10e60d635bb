/// <summary>
/// A GameEvent contract that passes OnSkinColorChanged an int colorIndex.
/// </summary>
[GameEvent]
public interface ISkinColorChanged
{
    void OnSkinColorChanged(int colorIndex);
}
