/*
 * Sizes a layout placeholder to the MREC size and shows the middle banner at its transform, or
 * hides the placeholder when no banner is available; the bool result reports which.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MediumRectPlaceholder
{
	public LayoutElement BannerPlaceholderLE;
	public RectTransform RecalculateLayout;

	public bool TryToShowMiddleRectBanner()
	{
		if (SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.IsMiddleBannerAvailable())
		{
			BannerPlaceholderLE.gameObject.SetActive(true);

			Canvas canvas = BannerPlaceholderLE.GetComponentInParent<Canvas>();
			Vector2 bannerSize = QuaneRioDominoBanners.GetMRECSizeUI(canvas);
			BannerPlaceholderLE.preferredWidth = bannerSize.x;
			BannerPlaceholderLE.preferredHeight = bannerSize.y;

			// The rebuild settles the placeholder's final layout position before the banner is
			// placed at its transform.
			LayoutRebuilder.ForceRebuildLayoutImmediate(RecalculateLayout);

			SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowMiddleRectBanner(BannerPlaceholderLE.transform);
			return true;
		}

		BannerPlaceholderLE.gameObject.SetActive(false);
		LayoutRebuilder.ForceRebuildLayoutImmediate(RecalculateLayout);
		return false;
	}
}
