// Stand-in for the DOTween library (DG.Tweening): the two tweens that the scripts call, each run as
// an engine coroutine that moves the value from where it is to the end, linearly, over the duration.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening;

public enum Ease { Linear }

public enum RotateMode { FastBeyond360 }

public class Tweener
{
    public Tweener SetEase(Ease ease) => this;
}

public static class ShortcutExtensions
{
    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
        To(target.localPosition, v => target.localPosition = v, endValue, duration);

    /// <summary>FastBeyond360: each angle turns all the way to its end, past 360 too.</summary>
    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
        To(target.eulerAngles, v => target.eulerAngles = v, endValue, duration);

    static Tweener To(Vector3 start, Action<Vector3> set, Vector3 end, float duration)
    {
        Engine.Run(Move(start, set, end, duration));
        return new Tweener();
    }

    static IEnumerator Move(Vector3 start, Action<Vector3> set, Vector3 end, float duration)
    {
        for (float t = 0; t < duration;)
        {
            yield return null;
            t += Time.deltaTime;
            set(start + (end - start) * Math.Min(1, t / duration));
        }
    }
}
