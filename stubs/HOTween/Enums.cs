// Stand-in for HOTween (Holoville): the ease, loop and path type enums that the game names.
namespace Holoville.HOTween
{
    // Every ease is played linear by this stand-in.
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInCirc,
        EaseInElastic,
        EaseOutBack,
        EaseOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    // Curved paths are walked as straight segments by this stand-in.
    public enum PathType
    {
        Linear,
        Curved
    }
}
