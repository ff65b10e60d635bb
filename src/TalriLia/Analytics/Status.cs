/*
 * The three states that an analytics IProvider reports from GetStatus.
 */
namespace TalriLia.Analytics
{
    public enum Status
    {
        Initializing,
        Ready,
        Error
    }
}
