/// <summary>
/// Ignores Escape, so while it is on top of the stack it blocks every handler below it.
/// </summary>
public class EscButtonLocker : IEscButtonHandler
{
    public void OnEscButtonPressed()
    {

    }
}
