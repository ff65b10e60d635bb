/// <summary>
/// A GameEvent contract with a parameterless OnMenuLoadRequest callback.
/// </summary>
[GameEvent]
public interface IMenuLoadRequest
{
    void OnMenuLoadRequest();
}
