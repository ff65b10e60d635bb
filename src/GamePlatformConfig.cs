/*
 * Feature switches for one platform.
 */
using UnityEngine;

[System.Serializable]
public class GamePlatformConfig
{
	public bool IsRemoveAdsAvailable;
	public bool IsRestorePurchasesAvailable;
	public bool IsNewHintSystem;
}
