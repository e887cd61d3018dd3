// Stand-in for iTween (tween library): MoveTo with a Hashtable of arguments, and EaseType.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has four ease types, against iTween's full set, which includes the quad through
    /// bounce families, spring and punch. An easetype string naming any other type makes Enum.Parse
    /// in Begin throw.
    /// </summary>
    public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack }

    Hashtable args;
    Vector3 from, to;
    float time, delay, elapsed;
    bool isLocal, started;
    EaseType easeType;

    /// <summary>
    /// Keys (any case): position (Vector3 or Transform), time or speed, delay, easetype (EaseType or its name),
    /// islocal, oncomplete, oncompletetarget (default: the moved object), oncompleteparams.
    /// A new MoveTo replaces a move still running on the object.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            running.enabled = false;
            Destroy(running);
        }
        var lowered = new Hashtable();
        foreach (DictionaryEntry entry in args)
            lowered[((string)entry.Key).ToLowerInvariant()] = entry.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.args = lowered;
        tween.delay = lowered.ContainsKey("delay") ? Convert.ToSingle(lowered["delay"]) : 0f;
    }

    void Update()
    {
        if (args == null)
            return;
        // This stub always uses scaled Time.deltaTime. iTween also reads an ignoretimescale key to
        // run on real time; here that key is ignored.
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        if (!started)
            Begin();
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Vector3 position = Vector3.LerpUnclamped(from, to, Ease(t));
        if (isLocal)
            transform.localPosition = position;
        else
            transform.position = position;
        if (t < 1f)
            return;
        enabled = false;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            if (args.ContainsKey("oncompleteparams"))
                receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
            else
                receiver.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
        }
    }

    void Begin()
    {
        started = true;
        isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        from = isLocal ? transform.localPosition : transform.position;
        object position = args["position"];
        var targetTransform = position as Transform;
        to = targetTransform != null ? (isLocal ? targetTransform.localPosition : targetTransform.position) : (Vector3)position;
        if (args.ContainsKey("speed"))
            time = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        else
            time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        easeType = EaseType.easeOutExpo;
        if (args["easetype"] is EaseType)
            easeType = (EaseType)args["easetype"];
        else if (args["easetype"] is string)
            easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)args["easetype"], true);
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (easeType)
        {
            case EaseType.linear: return t;
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
