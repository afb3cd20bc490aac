// Stand-in for DOTween (DG.Tweening): a tween jumps to its end value and completes on the next EngineLoop.Tick.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum LoopType
{
    Yoyo
}

public class Tween
{
    internal TweenCallback onComplete;
    internal int loops = 1;
    internal bool killed, completed;
    internal Sequence owner;
    internal readonly int frame = Time.frameCount;

    internal Tween() { }

    internal void Finish()
    {
        if (killed || completed)
            return;
        completed = true;
        if (this is Sequence s)
            s.tweens.ForEach(t => t.Finish());
        onComplete?.Invoke();
    }
}

public class Tweener : Tween
{
    internal Tweener() { }
}

public sealed class Sequence : Tween
{
    internal readonly List<Tween> tweens = new List<Tween>();

    internal Sequence() { }
}

public static class DOTween
{
    private static readonly List<Tween> tweens = new List<Tween>();

    public static Sequence Sequence() => Add(new Sequence());

    internal static T Add<T>(T t) where T : Tween
    {
        lock (tweens)
            tweens.Add(t);
        return t;
    }

    // Called by EngineLoop.Tick: tweens made before this frame complete, except endless loops and those inside a sequence.
    internal static void Step()
    {
        Tween[] all;
        lock (tweens)
            all = tweens.ToArray();
        foreach (var t in all)
            if (t.owner == null && t.loops != -1 && t.frame < Time.frameCount)
                t.Finish();
        lock (tweens)
            tweens.RemoveAll(t => t.killed || t.completed || t.owner != null);
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
    {
        target.localPosition = endValue;
        return DOTween.Add(new Tweener());
    }

    public static Tweener DOScale(this Transform target, float endValue, float duration)
    {
        target.localScale = Vector3.one * endValue;
        return DOTween.Add(new Tweener());
    }
}

public static class ShortcutExtensions46
{
    public static Tweener DOFade(this Image target, float endValue, float duration)
    {
        var c = target.color;
        c.a = endValue;
        target.color = c;
        return DOTween.Add(new Tweener());
    }
}

public static class TweenExtensions
{
    // Endless loops cannot be completed, as in DOTween.
    public static void Complete(this Tween t)
    {
        if (t != null && t.loops != -1)
            t.Finish();
    }

    public static void Kill(this Tween t)
    {
        t.killed = true;
        (t as Sequence)?.tweens.ForEach(child => child.killed = true);
    }

    public static T Play<T>(this T t) where T : Tween => t;
}

public static class TweenSettingsExtensions
{
    public static T SetAutoKill<T>(this T t) where T : Tween => t;

    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
    {
        t.onComplete = action;
        return t;
    }

    public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
    {
        t.loops = loops;
        return t;
    }

    public static Sequence Append(this Sequence s, Tween t)
    {
        t.owner = s;
        s.tweens.Add(t);
        return s;
    }
}
