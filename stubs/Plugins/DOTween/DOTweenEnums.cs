// Stand-in for DOTween's enums and delegates (DG.Tweening: Ease, LoopType, UpdateType, RotateMode, PathType, PathMode, TweenCallback).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
        INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom, CubicBezier }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
