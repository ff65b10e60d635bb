/// <summary>
/// A plain contract without the GameEvent tag that exposes a parameterless OnEscButtonPressed.
/// </summary>
public interface IEscButtonHandler
{
    void OnEscButtonPressed();
}
