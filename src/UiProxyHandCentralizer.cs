/*
 * Keeps a hand panel positioned by easing its anchored position toward the target from
 * GetTargetAnchoredPosition every frame. After a match starts or loads, the next OnDataUpdate call
 * from the tile list snaps it there at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiProxyHandCentralizer : MonoBehaviour, IMatchStart, IMatchLoad
{
	private RectTransform rectTransform;
	public float MotionDamp = 5f;
	/// <summary>
	/// Starts true so the first OnDataUpdate snaps the panel instead of sliding it from its scene
	/// position.
	/// </summary>
	private bool forceUpdatePosition = true;

	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
	}

	void OnDestroy()
	{
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	void IMatchStart.OnMatchStart()
	{
		forceUpdatePosition = true;
	}

	void IMatchLoad.OnMatchLoad()
	{
		forceUpdatePosition = true;
	}

	public void OnDataUpdate()
	{
		if (forceUpdatePosition)
		{
			forceUpdatePosition = false;
			// The layout is rebuilt first so rect.width reflects the current tile count before the
			// target is computed.
			LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
			rectTransform.anchoredPosition = GetTargetAnchoredPosition();
		}
	}

	void Update()
	{
		// Each frame moves MotionDamp times deltaTime of the remaining gap; at 5 and 60 fps that
		// is about 8% per frame.
		rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, GetTargetAnchoredPosition(), MotionDamp * Time.deltaTime);
	}

	private Vector2 GetTargetAnchoredPosition()
	{
		// The target lies only on the y axis: a rect 400 wide gives (0, -200).
		return Vector2.down * rectTransform.rect.width / 2f;
	}
}
