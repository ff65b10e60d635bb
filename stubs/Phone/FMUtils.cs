// Stand-in for the native parts of the maker's FMUtils: Android's dp-to-pixel rule on the stand-in Screen.dpi, and an e-mail composer that logs and reports it opened.
using UnityEngine;

public static class FMUtils
{
    /// <summary>Pixels for density-independent pixels: dp * dpi / 160.</summary>
    public static float convertDPToPixels(float dp) { return dp * Screen.dpi / 160f; }

    public static bool openNativeEmailComposer(string to, string subject, string body)
    {
        Debug.Log("[email] to " + to + ", subject \"" + subject + "\", body \"" + body + "\"");
        return true;
    }
}
