namespace TalriLia.Analytics
{
    /// <summary>
    /// One analytics service behind the Manager.
    /// </summary>
    public interface IProvider
    {
        void SendEvent(string category, string eventName, params Parameter[] parameters);

        void SetUserProperty(string id, string value);

        void Initialize(string userId, AnalyticsConfig config);

        Status GetStatus();
    }
}
