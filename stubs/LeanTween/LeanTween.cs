// Stand-in for LeanTween (the tweening library): tweens run on the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    static LTDescr Add(LTDescr tween)
    {
        if (!hooked)
        {
            Engine.FrameUpdate += Update;
            hooked = true;
        }
        // A tween made before Time.time went back, as after a world reset, is dropped in Update;
        // the library has no such check.
        tween.createdAt = Time.time;
        tweens.Add(tween);
        return tween;
    }

    static LTDescr Tween(Object owner, GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        return Add(new LTDescr { owner = owner, target = target, hasTarget = true, time = time, get = get, set = set, to = to });
    }

    static LTDescr TweenFloat(Object owner, GameObject target, float to, float time, Func<float> get, Action<float> set)
    {
        return Tween(owner, target, time, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(to, 0, 0));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Tween(gameObject, gameObject, time, () => t.position, v => t.position = v, to);
    }

    /// <summary>Moves a UI element's anchoredPosition3D.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Tween(rectTrans, rectTrans.gameObject, time, () => rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v, to);
    }

    /// <summary>Moves a UI element's anchoredPosition along y only.</summary>
    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        return TweenFloat(rectTrans, rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.y,
            y => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, y));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Tween(gameObject, gameObject, time, () => t.localPosition, v => t.localPosition = v, to);
    }

    /// <summary>Turns localEulerAngles to the given angles, each axis the short way round.</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        var tween = Tween(gameObject, gameObject, time, () => t.localEulerAngles, v => t.localEulerAngles = v, to);
        tween.angles = true;
        return tween;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var t = gameObject.transform;
        return Tween(gameObject, gameObject, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Tween(rectTrans, rectTrans.gameObject, time, () => rectTrans.localScale, v => rectTrans.localScale = v, to);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return TweenFloat(canvasGroup, canvasGroup.gameObject, to, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a);
    }

    /// <summary>Fades the alpha of the UI graphic (Image, Text...) on the object.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        var graphic = rectTrans.GetComponent<UnityEngine.UI.Graphic>();
        return GraphicAlpha(rectTrans, graphic, to, time);
    }

    /// <summary>Fades the alpha of the Text component on the object.</summary>
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        var text = rectTransform.GetComponent<UnityEngine.UI.Text>();
        return GraphicAlpha(rectTransform, text, to, time);
    }

    static LTDescr GraphicAlpha(RectTransform rectTrans, UnityEngine.UI.Graphic graphic, float to, float time)
    {
        return TweenFloat(rectTrans, rectTrans.gameObject, to, time, () => graphic ? graphic.color.a : 0f, a =>
        {
            if (!graphic) return;
            var c = graphic.color;
            graphic.color = new Color(c.r, c.g, c.b, a);
        });
    }

    /// <summary>Tweens a float from one value to another, passing each step to callOnUpdate.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return TweenFloat(gameObject, gameObject, to, time, () => from, callOnUpdate);
    }

    /// <summary>Calls the action once the delay has passed.</summary>
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(new LTDescr { time = delayTime, onComplete = callback });
    }

    /// <summary>Drops the object's tweens without calling their onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (var tween in tweens) if (tween.hasTarget && ReferenceEquals(tween.target, gameObject)) tween.dead = true;
        tweens.RemoveAll(t => t.dead);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => !t.dead && t.hasTarget && ReferenceEquals(t.target, gameObject));
    }

    static void Update()
    {
        float dt = Time.deltaTime;
        foreach (var tween in tweens.ToArray())
        {
            // A tween outlives neither its target nor a reset of the world (time going back).
            if (tween.dead || (tween.hasTarget && !tween.owner) || Time.time < tween.createdAt)
            {
                tween.dead = true;
                continue;
            }
            if (tween.Step(dt))
            {
                tween.dead = true;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
        tweens.RemoveAll(t => t.dead);
    }
}
