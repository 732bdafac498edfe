// Stand-in for DOTween (DG.Tweening): the Ease and RotateMode enums used by the game scripts.
namespace DG.Tweening
{
    /// <summary>Easing curve of a tween. Unset means the default, OutQuad.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad
    }

    /// <summary>How DORotate gets from the start angle to the end angle (only z is used).</summary>
    public enum RotateMode
    {
        /// <summary>Shortest way from the current angle to the target angle.</summary>
        Fast,
        /// <summary>From the current angle straight to the given value, no wrapping (-360 is a full turn).</summary>
        FastBeyond360,
        /// <summary>The given value is added to the start angle.</summary>
        LocalAxisAdd
    }
}
