/// <summary>
/// A free offer as the native store gives it; FMStoreManager has none to give.
/// </summary>
public class FreeOfferData
{
}
