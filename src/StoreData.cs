/// <summary>
/// A store's offer as the native store gives it; FMStoreManager has none to give.
/// </summary>
public class StoreData
{
}
