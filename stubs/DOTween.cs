// Stand-in for DOTween (no registry serves it): a small working replacement. The tweens advance each
// frame from a hidden MonoBehaviour and stop when their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

/// <summary>
/// Lacks DOTween's Incremental loop type.
/// </summary>
public enum LoopType { Restart, Yoyo }

public class Tween
{
    internal Transform target;
    internal float duration, elapsed;
    internal int loops = 1;
    internal LoopType loop_type;
    internal Action<float> apply;
    internal Action on_complete;
    internal static List<Tween> tweens = new();
    static TweenRunner runner;

    internal Tween(Transform target, float duration, Action<float> apply)
    {
        (this.target, this.duration, this.apply) = (target, duration, apply);
        tweens.Add(this);
        if (runner == null) runner = new GameObject("DOTween").AddComponent<TweenRunner>();
    }

    public Tween OnComplete(Action action)
    {
        on_complete = action;
        return this;
    }

    public Tween SetLoops(int loops, LoopType loop_type)
    {
        this.loops = loops;
        this.loop_type = loop_type;
        return this;
    }
}

public static class ShortcutExtensions
{
    public static Tween DOScale(this Transform target, float end_value, float duration)
    {
        Vector3 start = target.localScale;
        // Progress is applied linearly here, with no easing, unlike DOTween, whose tweens use an
        // out-quad ease by default.
        return new Tween(target, duration, p => target.localScale = start + (Vector3.one * end_value - start) * p);
    }

    public static Tween DOShakePosition(this Transform target, float duration, float strength)
    {
        Vector3 start = target.position;
        return new Tween(target, duration, p => target.position = start + (Vector3)UnityEngine.Random.insideUnitCircle * strength * (1 - p));
    }

    public static int DOKill(this Transform target) => Tween.tweens.RemoveAll(tween => tween.target == target);
}

class TweenRunner : MonoBehaviour
{
    void Update()
    {
        foreach (Tween tween in Tween.tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            int leg = (int)(tween.elapsed / tween.duration);
            bool done = tween.target == null || tween.loops >= 0 && leg >= tween.loops;
            float p = done ? 1 : tween.elapsed / tween.duration - leg;
            if (tween.target != null) tween.apply(!done && tween.loop_type == LoopType.Yoyo && leg % 2 == 1 ? 1 - p : p);
            if (!done) continue;
            Tween.tweens.Remove(tween);
            if (tween.target != null) tween.on_complete?.Invoke();
        }
    }
}
