// Stand-in for the LeanTween asset (Dented Pixel): tweens that advance with the frames. The first call makes a
// hidden GameObject "~LeanTween", kept by DontDestroyOnLoad, whose LeanTween component's Update advances every
// tween by Time.deltaTime. A tween waits its delay, takes its start value from the object then (value tweens
// start from the value given), follows its ease over its time, is set exactly on its target on its last step
// (back on its start after a ping-pong) and then calls onComplete. A tween whose object is destroyed stops;
// cancel stops a tween without calling onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The eases the scripts name; linear (the default, value 0) is what a tween without setEase uses.</summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutCubic, easeInOutQuart, easeOutQuart, easeOutQuint, easeOutExpo, easeOutCirc, easeOutBack, easeOutElastic }

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
            if (!d.stopped) d.Step(dt);
    }

    internal static void Add(LTDescr d)
    {
        if (!runner)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        tweens.Add(d);
    }

    internal static void Remove(LTDescr d) { d.stopped = true; tweens.Remove(d); }

    public static void cancel(int uniqueId)
    {
        LTDescr d = tweens.Find(t => t.id == uniqueId);
        if (d != null) Remove(d);
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.FindAll(t => ReferenceEquals(t.owner, gameObject))) Remove(d);
    }

    static LTDescr.V V(float f) { return new LTDescr.V(f, 0f, 0f, 0f); }
    static LTDescr.V V(Vector3 v) { return new LTDescr.V(v.x, v.y, v.z, 0f); }
    static LTDescr.V V(Color c) { return new LTDescr.V(c.r, c.g, c.b, c.a); }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) { return new LTDescr(gameObject, gameObject, time, V(from), V(to), null, null); }
    public static LTDescr value(GameObject gameObject, Color from, Color to, float time) { return new LTDescr(gameObject, gameObject, time, V(from), V(to), null, null); }
    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time) { return new LTDescr(gameObject, gameObject, time, V(from), V(to), null, null); }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return new LTDescr(gameObject, gameObject, time, default, V(to), () => V(gameObject.transform.position), v => gameObject.transform.position = v.Vector);
    }

    /// <summary>Moves to where <paramref name="to"/> is on each step, so a moving target is followed.</summary>
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        LTDescr d = move(gameObject, to.position, time);
        d.getTo = () => V(to.position);
        return d;
    }

    /// <summary>Moves the anchoredPosition.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return new LTDescr(rectTrans.gameObject, rectTrans, time, default, V(to), () => V((Vector3)rectTrans.anchoredPosition), v => rectTrans.anchoredPosition = v.Vector);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return new LTDescr(gameObject, gameObject, time, default, V(to), () => V(gameObject.transform.localPosition), v => gameObject.transform.localPosition = v.Vector);
    }

    /// <summary>Tweens the local Euler angles from their present values to <paramref name="to"/>.</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return new LTDescr(gameObject, gameObject, time, default, V(to), () => V(gameObject.transform.localEulerAngles), v => gameObject.transform.localEulerAngles = v.Vector);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return new LTDescr(gameObject, gameObject, time, default, V(to), () => V(gameObject.transform.localScale), v => gameObject.transform.localScale = v.Vector);
    }

    /// <summary>Tweens the alpha of the UI Graphic (Image, Text) on that object; none there, nothing changes.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return new LTDescr(rectTrans.gameObject, rectTrans, time, default, V(to),
            () => { Graphic g = rectTrans.GetComponent<Graphic>(); return V(g ? g.color.a : to); },
            v => { Graphic g = rectTrans.GetComponent<Graphic>(); if (g) { Color c = g.color; c.a = v.x; g.color = c; } });
    }

    /// <summary>Tweens the colour of the UI Graphic (Image, Text) on that object; none there, nothing changes.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        return new LTDescr(rectTrans.gameObject, rectTrans, time, default, V(to),
            () => { Graphic g = rectTrans.GetComponent<Graphic>(); return V(g ? g.color : to); },
            v => { Graphic g = rectTrans.GetComponent<Graphic>(); if (g) g.color = v.Color; });
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return new LTDescr(canvasGroup.gameObject, canvasGroup, time, default, V(to), () => V(canvasGroup.alpha), v => canvasGroup.alpha = v.x);
    }
}

/// <summary>One tween: returned by every LeanTween call, its setters return it for chaining.</summary>
public class LTDescr
{
    /// <summary>A tweened value of up to four numbers (a float, a Vector3, or a Color's r, g, b, a).</summary>
    internal struct V
    {
        public float x, y, z, w;
        public V(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public Vector3 Vector { get { return new Vector3(x, y, z); } }
        public Color Color { get { return new Color(x, y, z, w); } }
        public static V Lerp(V a, V b, float t) { return new V(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t); }
    }

    static int lastId;
    public int id { get; } = ++lastId;

    internal readonly GameObject owner;
    internal bool stopped;
    internal Func<V> getTo;
    readonly UnityEngine.Object target;
    readonly Func<V> getFrom;
    readonly Action<V> apply;
    readonly float time;
    V from, to;
    float delay, passed;
    bool started;
    int legs = 1;  // 2 per ping-pong loop; -1 = endless ping-pong
    LeanTweenType easeType;
    AnimationCurve curve;
    Action<float> onFloat;
    Action<float, object> onFloatParam;
    object onUpdateParam;
    Action<Vector3> onVector;
    Action<Color> onColor;
    Action onComplete;

    internal LTDescr(GameObject owner, UnityEngine.Object target, float time, V from, V to, Func<V> getFrom, Action<V> apply)
    {
        this.owner = owner; this.target = target; this.time = time; this.from = from; this.to = to; this.getFrom = getFrom; this.apply = apply;
        LeanTween.Add(this);
    }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { this.easeType = easeType; curve = null; return this; }
    /// <summary>The curve maps the time fraction to the value fraction; a null curve means linear.</summary>
    public LTDescr setEase(AnimationCurve easeCurve) { curve = easeCurve; easeType = LeanTweenType.linear; return this; }
    public LTDescr setLoopOnce() { legs = 1; return this; }
    /// <summary>To the target and back, <paramref name="loops"/> times (endless when 0 or less); onComplete after the last.</summary>
    public LTDescr setLoopPingPong(int loops) { legs = loops > 0 ? 2 * loops : -1; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<float, object> onUpdate, object onUpdateParam = null) { onFloatParam = onUpdate; this.onUpdateParam = onUpdateParam; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { onColor = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onVector = onUpdate; return this; }

    internal void Step(float dt)
    {
        if (target == null || owner == null) { LeanTween.Remove(this); return; }
        passed += dt;
        if (passed < delay) return;
        if (!started) { started = true; if (getFrom != null) from = getFrom(); }
        if (getTo != null) to = getTo();
        float t = time > 0f ? (passed - delay) / time : Math.Max(legs, 1);
        if (legs > 0 && t >= legs)
        {
            Set(legs % 2 == 0 ? from : to);
            LeanTween.Remove(this);
            onComplete?.Invoke();
            return;
        }
        int leg = (int)t;
        float f = t - leg;
        Set(V.Lerp(from, to, Ease(leg % 2 == 0 ? f : 1f - f)));
    }

    void Set(V v)
    {
        apply?.Invoke(v);
        onFloat?.Invoke(v.x);
        onFloatParam?.Invoke(v.x, onUpdateParam);
        onVector?.Invoke(v.Vector);
        onColor?.Invoke(v.Color);
    }

    float Ease(float t)
    {
        if (curve != null) return curve.Evaluate(t);
        double u = 1.0 - t;
        switch (easeType)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return (float)(1 - u * u);
            case LeanTweenType.easeInSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInOutSine: return (float)((1 - Math.Cos(t * Math.PI)) / 2);
            case LeanTweenType.easeOutCubic: return (float)(1 - u * u * u);
            case LeanTweenType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : (float)(1 - Math.Pow(2 * u, 4) / 2);
            case LeanTweenType.easeOutQuart: return (float)(1 - Math.Pow(u, 4));
            case LeanTweenType.easeOutQuint: return (float)(1 - Math.Pow(u, 5));
            case LeanTweenType.easeOutExpo: return (float)(1 - Math.Pow(2, -10.0 * t));
            case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(1 - u * u);
            case LeanTweenType.easeOutBack: return (float)(1 - 2.70158 * u * u * u + 1.70158 * u * u);
            case LeanTweenType.easeOutElastic: return t <= 0f ? 0f : (float)(Math.Pow(2, -10.0 * t) * Math.Sin((10.0 * t - 0.75) * 2 * Math.PI / 3) + 1);
            default: return t;
        }
    }
}
