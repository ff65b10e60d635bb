/// <summary>
/// Supplies CustomEventLib with ad success ratios from FMAdsStats and the GDPR consent flag from
/// FMGDPRManager. All four impression counts return 0.
/// </summary>
public class QuaneRioDominoCustomEventsDataProvider : ICustomEventLibDataProvider
{
	float ICustomEventLibDataProvider.AllAdsRatio()
	{
		return FMAdsStats.GetInstance().GetSuccessShowRatioOfAllAds();
	}

	int ICustomEventLibDataProvider.DesiredImpressionsOfAllAds()
	{
		return 0;
	}

	int ICustomEventLibDataProvider.DesiredImpressionsOfIntertistial()
	{
		return 0;
	}

	int ICustomEventLibDataProvider.ImpressionsOfAllAds()
	{
		return 0;
	}

	int ICustomEventLibDataProvider.ImpressionsOfIntertistial()
	{
		return 0;
	}

	float ICustomEventLibDataProvider.IntertistialRatio()
	{
		return FMAdsStats.GetInstance().GetSuccessShowRatioOfAdType(FMAdType.INTERSTITIAL);
	}

	bool ICustomEventLibDataProvider.IsGDPRConsentGiven()
	{
		return FMGDPRManager.IsConsentGiven();
	}
}
