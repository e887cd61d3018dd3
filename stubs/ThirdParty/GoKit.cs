// Stand-in for GoKit (Prime31's tween library): Go, GoTween, GoTweenChain, GoTweenConfig, tween properties and enums.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Six ease types exist in this stub; GoKit's enum also has SineIn and the cubic, quart, quint,
/// expo, circ, elastic, back and bounce curves. Each of those would need both a value here and a
/// case in GoEase.ease.
/// </summary>
public enum GoEaseType { Linear, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut }

public enum GoLoopType { RestartFromBeginning, PingPong }

/// <summary>
/// GoKit also has a LateUpdate update type, which this stub lacks. Here a tween can only be driven
/// from GoKitDriver's Update pass, its unscaled-time pass or its FixedUpdate pass.
/// </summary>
public enum GoUpdateType { Update, FixedUpdate, TimeScaleIndependentUpdate }

public enum GoTweenState { Running, Paused, Complete, Destroyed }

public static class Go
{
    static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
    static GoKitDriver driver;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config, false);
        addTween(tween);
        return tween;
    }

    public static GoTween from(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config, true);
        addTween(tween);
        return tween;
    }

    public static void addTween(AbstractGoTween tween)
    {
        if (driver == null)
        {
            // A new driver means a new run of the engine: tweens of the last one are gone with their objects.
            tweens.Clear();
            var go = new GameObject("GoKit");
            driver = go.AddComponent<GoKitDriver>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        if (!tweens.Contains(tween))
            tweens.Add(tween);
    }

    public static bool removeTween(AbstractGoTween tween)
    {
        return tweens.Remove(tween);
    }

    public static void killAllTweensWithTarget(object target)
    {
        foreach (var tween in tweens.ToArray())
        {
            if (tween.containsTarget(target))
                tween.destroy();
        }
    }

    internal static void update(GoUpdateType updateType, float deltaTime)
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;
            if (tween.state == GoTweenState.Destroyed || tween.isTargetDestroyed())
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.updateType != updateType || tween.state != GoTweenState.Running)
                continue;
            if (tween.update(deltaTime) && tween.autoRemoveOnComplete)
                tweens.Remove(tween);
        }
    }
}

class GoKitDriver : MonoBehaviour
{
    void Update()
    {
        Go.update(GoUpdateType.Update, Time.deltaTime);
        Go.update(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
    }

    void FixedUpdate()
    {
        Go.update(GoUpdateType.FixedUpdate, Time.fixedDeltaTime);
    }
}

static class GoEase
{
    public static float ease(GoEaseType type, float t)
    {
        switch (type)
        {
            case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case GoEaseType.SineInOut: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return t * (2f - t);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default: return t;
        }
    }
}

public abstract class AbstractGoTween
{
    public string tag;
    public GoTweenState state = GoTweenState.Running;
    public float duration;
    public float delay;
    public int iterations = 1;
    public GoLoopType loopType;
    public GoEaseType easeType;
    public GoUpdateType updateType;
    public bool autoRemoveOnComplete = true;
    public bool isReversed { get; private set; }
    public float totalElapsedTime { get; private set; }
    public float totalDuration { get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; } }

    protected Action<AbstractGoTween> onBeginAction, onIterationStartAction, onUpdateAction, onIterationEndAction, onCompleteAction;
    internal bool didBegin;
    float delayElapsed;
    int iteration = -1;

    protected abstract void prepare();

    protected abstract void apply(float t);

    internal abstract bool containsTarget(object target);

    internal abstract bool isTargetDestroyed();

    internal bool update(float deltaTime)
    {
        if (delayElapsed < delay)
        {
            delayElapsed += deltaTime;
            if (delayElapsed < delay)
                return false;
            deltaTime = delayElapsed - delay;
        }
        goTo(totalElapsedTime + (isReversed ? -deltaTime : deltaTime));
        return state == GoTweenState.Complete;
    }

    /// <summary>Sets every property to where it stands at the given time (delay not counted) and runs the callbacks met on the way.</summary>
    public void goTo(float time)
    {
        time = Mathf.Clamp(time, 0f, totalDuration);
        totalElapsedTime = time;
        if (!didBegin)
        {
            didBegin = true;
            prepare();
            if (onBeginAction != null) onBeginAction(this);
        }
        int current;
        float t = progressAt(time, out current);
        if (current != iteration)
        {
            if (iteration >= 0 && onIterationEndAction != null) onIterationEndAction(this);
            iteration = current;
            if (onIterationStartAction != null) onIterationStartAction(this);
        }
        apply(t);
        if (onUpdateAction != null) onUpdateAction(this);

        bool done = isReversed ? time <= 0f : time >= totalDuration;
        if (done && state != GoTweenState.Complete)
        {
            state = GoTweenState.Complete;
            if (onIterationEndAction != null) onIterationEndAction(this);
            if (onCompleteAction != null) onCompleteAction(this);
        }
        else if (!done && state == GoTweenState.Complete)
        {
            state = GoTweenState.Running;
        }
    }

    float progressAt(float time, out int current)
    {
        current = duration > 0f ? (int)(time / duration) : 0;
        if (iterations > 0 && current >= iterations)
            current = iterations - 1;
        float t = duration > 0f ? (time - current * duration) / duration : 1f;
        if (loopType == GoLoopType.PingPong && current % 2 == 1)
            t = 1f - t;
        return GoEase.ease(easeType, t);
    }

    public virtual void play()
    {
        if (state == GoTweenState.Destroyed)
            return;
        if (state == GoTweenState.Complete && (isReversed ? totalElapsedTime <= 0f : totalElapsedTime >= totalDuration))
            rewind(true);
        state = GoTweenState.Running;
    }

    public void pause()
    {
        if (state != GoTweenState.Destroyed)
            state = GoTweenState.Paused;
    }

    public void reverse()
    {
        isReversed = !isReversed;
    }

    /// <summary>Goes back to the start (the end when reversed) and waits paused.</summary>
    public void rewind(bool skipDelay)
    {
        totalElapsedTime = isReversed && iterations >= 0 ? totalDuration : 0f;
        delayElapsed = skipDelay ? delay : 0f;
        iteration = -1;
        if (didBegin)
        {
            int current;
            apply(progressAt(totalElapsedTime, out current));
        }
        if (state != GoTweenState.Destroyed)
            state = GoTweenState.Paused;
    }

    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }
}

public class GoTween : AbstractGoTween
{
    public object target;
    readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
    readonly bool isFrom;
    bool prepared;

    public GoTween(object target, float duration, GoTweenConfig config) : this(target, duration, config, false)
    {
    }

    internal GoTween(object target, float duration, GoTweenConfig config, bool isFrom)
    {
        this.target = target;
        this.duration = duration;
        this.isFrom = isFrom;
        delay = config.delay;
        iterations = config.iterations;
        loopType = config.loopType;
        easeType = config.easeType;
        updateType = config.updateType;
        onBeginAction = config.onBeginAction;
        onIterationStartAction = config.onIterationStartAction;
        onUpdateAction = config.onUpdateAction;
        onIterationEndAction = config.onIterationEndAction;
        onCompleteAction = config.onCompleteAction;
        foreach (var property in config.properties)
            properties.Add(property.copy());
        // A from-tween shows its start value at once.
        if (isFrom)
        {
            prepare();
            apply(0f);
        }
    }

    protected override void prepare()
    {
        if (prepared)
            return;
        prepared = true;
        foreach (var property in properties)
            property.prepare(target, isFrom);
    }

    protected override void apply(float t)
    {
        foreach (var property in properties)
            property.tick(t);
    }

    internal override bool containsTarget(object target)
    {
        return Equals(this.target, target);
    }

    internal override bool isTargetDestroyed()
    {
        var unityObject = target as UnityEngine.Object;
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }
}

/// <summary>
/// Only append exists in this stub; GoKit's chain also has appendDelay and prepend.
/// </summary>
public class GoTweenChain : AbstractGoTween
{
    readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
    readonly List<float> starts = new List<float>();
    float lastTime;

    public GoTweenChain append(AbstractGoTween tween)
    {
        Go.removeTween(tween);
        starts.Add(duration);
        items.Add(tween);
        duration += tween.delay + tween.totalDuration;
        return this;
    }

    public override void play()
    {
        base.play();
        Go.addTween(this);
    }

    protected override void prepare()
    {
    }

    protected override void apply(float t)
    {
        float time = t * duration;
        bool backwards = time < lastTime;
        lastTime = time;
        for (int k = 0; k < items.Count; k++)
        {
            int i = backwards ? items.Count - 1 - k : k;
            var item = items[i];
            float start = starts[i] + item.delay;
            if (time < start)
            {
                if (item.didBegin && item.totalElapsedTime > 0f)
                    item.goTo(0f);
                continue;
            }
            float local = Mathf.Min(time - start, item.totalDuration);
            if (!item.didBegin || item.totalElapsedTime != local)
                item.goTo(local);
        }
    }

    internal override bool containsTarget(object target)
    {
        return items.Exists(item => item.containsTarget(target));
    }

    internal override bool isTargetDestroyed()
    {
        return items.Exists(item => item.isTargetDestroyed());
    }
}

public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
    public float delay;
    public int iterations = 1;
    public GoLoopType loopType;
    public GoEaseType easeType;
    public GoUpdateType updateType;
    internal Action<AbstractGoTween> onBeginAction, onIterationStartAction, onUpdateAction, onIterationEndAction, onCompleteAction;

    public GoTweenConfig addTweenProperty(AbstractTweenProperty property)
    {
        properties.Add(property);
        return this;
    }

    /// <summary>
    /// This stub offers only localPosition, localRotation, scale, floatProp, colorProp and
    /// positionPath as property helpers. GoKit's config also has position, rotation, eulerAngles,
    /// vector3Prop and materialColor, among others.
    /// </summary>
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return addTweenProperty(new ValueTweenProperty<Vector3>(endValue, isRelative,
            o => transformOf(o).localPosition, (o, v) => transformOf(o).localPosition = v, Vector3.LerpUnclamped, (a, b) => a + b));
    }

    public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false)
    {
        return addTweenProperty(new ValueTweenProperty<Quaternion>(endValue, isRelative,
            o => transformOf(o).localRotation, (o, v) => transformOf(o).localRotation = v, Quaternion.SlerpUnclamped, (a, b) => a * b));
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return addTweenProperty(new ValueTweenProperty<Vector3>(endValue, isRelative,
            o => transformOf(o).localScale, (o, v) => transformOf(o).localScale = v, Vector3.LerpUnclamped, (a, b) => a + b));
    }

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return addTweenProperty(new ValueTweenProperty<float>(endValue, isRelative,
            o => (float)readMember(o, propertyName), (o, v) => writeMember(o, propertyName, v), (a, b, t) => a + (b - a) * t, (a, b) => a + b));
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
    {
        return addTweenProperty(new ValueTweenProperty<Color>(endValue, isRelative,
            o => (Color)readMember(o, propertyName), (o, v) => writeMember(o, propertyName, v), Color.LerpUnclamped, (a, b) => a + b));
    }

    public GoTweenConfig positionPath(GoSpline path)
    {
        return addTweenProperty(new PositionPathTweenProperty(path));
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    /// <summary>
    /// Only the one-argument form exists in this stub; GoKit also has setIterations(iterations,
    /// loopType). Here the loop type has to be set through the public loopType field instead.
    /// </summary>
    public GoTweenConfig setIterations(int iterations)
    {
        this.iterations = iterations;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig setUpdateType(GoUpdateType updateType)
    {
        this.updateType = updateType;
        return this;
    }

    public GoTweenConfig onBegin(Action<AbstractGoTween> action)
    {
        onBeginAction = action;
        return this;
    }

    public GoTweenConfig onIterationStart(Action<AbstractGoTween> action)
    {
        onIterationStartAction = action;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> action)
    {
        onUpdateAction = action;
        return this;
    }

    public GoTweenConfig onIterationEnd(Action<AbstractGoTween> action)
    {
        onIterationEndAction = action;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> action)
    {
        onCompleteAction = action;
        return this;
    }

    internal static Transform transformOf(object target)
    {
        var gameObject = target as GameObject;
        return gameObject != null ? gameObject.transform : ((Component)target).transform;
    }

    const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>The property or field of that name, the most derived one first.</summary>
    static MemberInfo findMember(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MemberInfo member = (MemberInfo)type.GetProperty(name, MemberFlags) ?? type.GetField(name, MemberFlags);
            if (member != null)
                return member;
        }
        throw new ArgumentException("GoTweenConfig: " + target.GetType().Name + " has no property or field " + name);
    }

    static object readMember(object target, string name)
    {
        MemberInfo member = findMember(target, name);
        var property = member as PropertyInfo;
        return property != null ? property.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
    }

    static void writeMember(object target, string name, object value)
    {
        MemberInfo member = findMember(target, name);
        var property = member as PropertyInfo;
        if (property != null)
            property.SetValue(target, value, null);
        else
            ((FieldInfo)member).SetValue(target, value);
    }
}

public abstract class AbstractTweenProperty
{
    public abstract void prepare(object target, bool isFrom);

    public abstract void tick(float t);

    internal AbstractTweenProperty copy()
    {
        return (AbstractTweenProperty)MemberwiseClone();
    }
}

class ValueTweenProperty<T> : AbstractTweenProperty
{
    readonly T value;
    readonly bool isRelative;
    readonly Func<object, T> getter;
    readonly Action<object, T> setter;
    readonly Func<T, T, float, T> lerp;
    readonly Func<T, T, T> add;
    object target;
    T start, end;

    public ValueTweenProperty(T value, bool isRelative, Func<object, T> getter, Action<object, T> setter, Func<T, T, float, T> lerp, Func<T, T, T> add)
    {
        this.value = value;
        this.isRelative = isRelative;
        this.getter = getter;
        this.setter = setter;
        this.lerp = lerp;
        this.add = add;
    }

    public override void prepare(object target, bool isFrom)
    {
        this.target = target;
        T current = getter(target);
        T other = isRelative ? add(current, value) : value;
        start = isFrom ? other : current;
        end = isFrom ? current : other;
    }

    public override void tick(float t)
    {
        setter(target, lerp(start, end, t));
    }
}

/// <summary>Moves a transform's local position along a spline (local equals world for an object without a parent).</summary>
public class PositionPathTweenProperty : AbstractTweenProperty
{
    readonly GoSpline path;
    Transform transform;
    bool isFrom;

    /// <summary>
    /// This stub's constructor takes only the path. GoKit's also takes isRelative and look-at
    /// options, none of which exist here.
    /// </summary>
    public PositionPathTweenProperty(GoSpline path)
    {
        this.path = path;
    }

    public override void prepare(object target, bool isFrom)
    {
        transform = GoTweenConfig.transformOf(target);
        this.isFrom = isFrom;
    }

    public override void tick(float t)
    {
        transform.localPosition = path.getPointOnPath(isFrom ? 1f - t : t);
    }
}
