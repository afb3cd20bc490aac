// Stand-in for DOTween (DG.Tweening), the animation engine: tweens jump to their end values.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { return default; }
    }

    public enum LoopType
    {
        Yoyo
    }

    public sealed class Sequence : DG.Tweening.Tween
    {
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return default; }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return default; }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) { return default; }
    }

    public class Tween
    {
    }

    public class Tweener : DG.Tweening.Tween
    {
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t) { }
        public static void Kill(this Tween t, bool complete = false) { }
        public static T Play<T>(this T t) where T : Tween { return default; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { return default; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { return default; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { return default; }
        public static Sequence Append(this Sequence s, Tween t) { return default; }
    }
}
