// Stand-in for LeanTween's LeanTweenType: the ease kinds (notUsed, the default, runs linear).
public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeOutBack, easeOutElastic
}
