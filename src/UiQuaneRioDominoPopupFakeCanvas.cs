/// <summary>
/// Empty singleton component; all its behavior comes from SingletonMonoBehaviour.
/// </summary>
public class UiQuaneRioDominoPopupFakeCanvas : SingletonMonoBehaviour<UiQuaneRioDominoPopupFakeCanvas>
{
}
