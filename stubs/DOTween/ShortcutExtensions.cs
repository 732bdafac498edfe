// Stand-in for DOTween (DG.Tweening): the Transform shortcuts (DOMove, DOLocalMove, DORotate, DOScale,
// DOPunchRotation) and Component.DOKill. Rotation only uses the z angle.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the world position to endValue.</summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return Create(target, duration,
                () => start = target.position,
                p => target.position = Lerp(start, endValue, p));
        }

        /// <summary>Moves the local position to endValue.</summary>
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return Create(target, duration,
                () => start = target.localPosition,
                p => target.localPosition = Lerp(start, endValue, p));
        }

        /// <summary>Scales localScale to endValue.</summary>
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return Create(target, duration,
                () => start = target.localScale,
                p => target.localScale = Lerp(start, endValue, p));
        }

        /// <summary>Turns the z angle to endValue.z; see RotateMode for the path taken.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float start = 0f, end = 0f, final = 0f;
            return Create(target, duration,
                () => {
                    start = target.eulerAngles.z;
                    switch (mode) {
                        case RotateMode.Fast:
                            end = start + Mathf.Repeat(endValue.z - start + 180f, 360f) - 180f;
                            final = endValue.z;
                            break;
                        case RotateMode.FastBeyond360:
                            end = final = endValue.z;
                            break;
                        default:  // LocalAxisAdd
                            end = final = start + endValue.z;
                            break;
                    }
                },
                p => SetAngle(target, p >= 1f ? final : start + (end - start) * p));
        }

        /// <summary>
        /// Shakes the z angle around its start: vibrato swings to punch.z and back, shrinking to nothing
        /// by the end; elasticity (0..1) scales the swings to the other side. Ends at the start angle.
        /// </summary>
        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            float start = 0f;
            int swings = Math.Max(1, vibrato);
            float back = Mathf.Clamp(elasticity, 0f, 1f);
            return Create(target, duration,
                () => start = target.eulerAngles.z,
                p => {
                    if (p >= 1f) {
                        SetAngle(target, start);
                        return;
                    }
                    float wave = Mathf.Sin(p * swings * 2f * Mathf.PI) * (1f - p);
                    if (wave < 0f)
                        wave *= back;
                    SetAngle(target, start + punch.z * wave);
                });
        }

        /// <summary>Kills the tweens whose target is this component (OnKill fires, OnComplete does not).</summary>
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }

        private static Tween Create(Transform target, float duration, Action startup, Action<float> apply)
        {
            Tween tween = new Tween(target, duration, startup, apply);
            DOTween.Add(tween);
            return tween;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return p >= 1f ? b : new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        private static void SetAngle(Transform target, float z)
        {
            Vector3 angles = target.eulerAngles;
            target.eulerAngles = new Vector3(angles.x, angles.y, z);
        }
    }
}
