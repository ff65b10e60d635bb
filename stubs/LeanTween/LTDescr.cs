// Stand-in for LeanTween's LTDescr: one tween, with the chained settings that callers use.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LTDescr
{
    internal Object owner;
    internal GameObject target;
    internal bool hasTarget, dead, angles;
    internal float time, delay, passed, overshoot = 1f, createdAt;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal int loops = -1;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal bool hasFrom, started;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>The start value, instead of the one the target has when the tween starts.</summary>
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }

    /// <summary>Goes to the end value and back, loops times (0 or less: for ever, never completing).</summary>
    public LTDescr setLoopPingPong(int loops) { this.loops = loops > 0 ? loops : 0; return this; }

    /// <summary>Advances by dt seconds and applies the value; true when the tween has completed.</summary>
    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            if (!hasFrom && get != null) from = get();
            if (angles) to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
        }
        passed += dt;
        float ratio;
        bool done;
        if (loops >= 0)
        {
            // Ping-pong: each half is one trip, forwards on even halves, backwards on odd ones.
            int half = time > 0f ? (int)(passed / time) : int.MaxValue;
            done = loops > 0 && half >= loops * 2;
            float local = done ? 0f : (passed - half * time) / time;
            ratio = Ease(half % 2 == 0 ? local : 1f - local);
        }
        else
        {
            done = passed >= time;
            ratio = done ? 1f : Ease(passed / time);
        }
        set?.Invoke(from + (to - from) * ratio);
        return done;
    }

    static float Turn(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeOutBack:
                float s = 1.70158f * overshoot, u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
            default: return t;
        }
    }
}
