/*
 * Holds the active Ellavio sprite set and keeps it matched to Settings.Instance.ColorIndex. Start
 * checks the saved index, each switch moves it on with wraparound, and per-frame appliers read the
 * new ColorData.
 */
using UnityEngine;

public class UiSkinEllavio : UiSkinSwitcher
{
    public UiSkinEllavioColors ColorsData;
    public static UiSkinEllavio Instance => SingletonMonoBehaviour<UiSkinSwitcher>.Instance as UiSkinEllavio;

    protected override void OnAwake()
    {
        // Sets an entry before any Start runs, so early appliers have data; Colors needs at least
        // one entry.
        ColorData = ColorsData.Colors[0];
        
        base.OnAwake();
    }

    private void Start()
    {
        // Out-of-range saved indexes, e.g. -1, are reset to 0.
        if (Settings.Instance.ColorIndex < 0 ||
            Settings.Instance.ColorIndex >= ColorsData.Colors.Length)
        {
            Settings.Instance.ColorIndex = 0;
        }

        ColorData = ColorsData.Colors[Settings.Instance.ColorIndex];
    }

    public UiSkinEllavioColors.ColorData ColorData { get; private set; }

    protected override void SwitchColorInternal()
    {
        // Wraps around, e.g. with two entries index 1 becomes 2 and then 0.
        Settings.Instance.ColorIndex += 1;
        
        if (Settings.Instance.ColorIndex >= ColorsData.Colors.Length)
        {
            Settings.Instance.ColorIndex = 0;
        }
        
        ColorData = ColorsData.Colors[Settings.Instance.ColorIndex];
    }
}
