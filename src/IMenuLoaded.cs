/// <summary>
/// A GameEvent contract with a parameterless OnMenuLoaded callback.
/// </summary>
[GameEvent]
public interface IMenuLoaded
{
    void OnMenuLoaded();
}
