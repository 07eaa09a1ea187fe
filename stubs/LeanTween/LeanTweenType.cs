// Stand-in for LeanTween's LeanTweenType: the ease curves the game picks with setEase.
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInOutQuad,
    easeOutQuart,
    easeOutSine,
    easeOutBack,
    easeInOutCirc
}
