// Stand-in for DOTween's shortcut extension methods (DG.Tweening): tweens of a Transform's
// position and angles, and of a SpriteRenderer's or an Image's colour and alpha.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub, here and in the other move shortcuts. In DOTween, true
        /// rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, DOTween.AddVector3, DOTween.LerpVector3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.AddVector3, DOTween.LerpVector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, DOTween.AddFloat, DOTween.LerpFloat);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, DOTween.AddFloat, DOTween.LerpFloat);
        }

        /// <summary>
        /// Turns the Euler angles to endValue, each angle the shortest way round (RotateMode.Fast).
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored in this stub: each angle always turns the shortest way. DOTween also
            // honours the other modes, such as FastBeyond360, which turns the full amount.
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, DOTween.AddVector3,
                (a, b, t) => a + new Vector3(ShortestTurn(b.x - a.x), ShortestTurn(b.y - a.y), ShortestTurn(b.z - a.z)) * t);
        }

        static float ShortestTurn(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f)
            {
                degrees -= 360f;
            }
            else if (degrees < -180f)
            {
                degrees += 360f;
            }
            return degrees;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // A tween of the alpha of a colour read and written through getColor and setColor.
        static Tweener Fade(Object target, DOGetter<Color> getColor, DOSetter<Color> setColor, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => getColor().a, a =>
            {
                Color c = getColor();
                c.a = a;
                setColor(c);
            }, endValue, duration, DOTween.AddFloat, DOTween.LerpFloat);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }
    }
}
