// Stand-in for the iTween tweening plug-in, written from its callers in this project only. Each
// tween is a behaviour on the object it tweens, advanced every frame; callbacks are by-name
// messages to the target's behaviours. Tweens of a destroyed object end with it.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Launch adds a new component for each call and reads only time and delay. For move, rotate and
/// scale, Begin reads the start values on the first frame after the delay, so changes made to the
/// object before then are picked up. Each frame eases from toward to, and at the end the component
/// destroys itself before sending oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutElastic }

    string type;
    Hashtable args;
    float time, delay, elapsed;
    bool begun, paused;
    Vector3 from, to;
    bool intValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>With no position, x, y or z it only counts its time.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
    /// <summary>There is no sound to fade: only a timer.</summary>
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", args); }

    public static void Stop(GameObject target) { foreach (iTween t in Tweens(target)) Destroy(t); }
    public static void Pause(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = true; }
    public static void Resume(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = false; }

    static iTween[] Tweens(GameObject target) { return Array.ConvertAll(target.components.FindAll(c => c is iTween).ToArray(), c => (iTween)c); }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
    }

    static float Number(Hashtable args, string key, float value)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;
    }

    Vector3 Pick(Vector3 current, string whole)
    {
        Vector3 v = args.ContainsKey(whole) ? (Vector3)args[whole] : current;
        return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
    }

    bool local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    void Begin()
    {
        if (type == "move")
        {
            from = local ? transform.localPosition : transform.position;
            to = Pick(from, "position");
        }
        else if (type == "rotate")
        {
            from = transform.rotation.eulerAngles;
            Vector3 end = (Vector3)args["rotation"];
            // Each angle turns the short way round.
            to = from + new Vector3(Turn(from.x, end.x), Turn(from.y, end.y), Turn(from.z, end.z));
        }
        else if (type == "scale")
        {
            from = transform.localScale;
            to = Pick(from, "scale");
        }
        else if (type == "value")
        {
            intValue = args["from"] is int && args["to"] is int;
            from = new Vector3(Number(args, "from", 0f), 0f, 0f);
            to = new Vector3(Number(args, "to", 0f), 0f, 0f);
        }
    }

    static float Turn(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

    void Update()
    {
        if (paused) return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun)
        {
            begun = true;
            Begin();
            Callback("onstart", null);
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        Vector3 v = from + (to - from) * Ease(t);
        if (from.x != to.x || from.y != to.y || from.z != to.z)
        {
            if (type == "move" && local) transform.localPosition = v;
            else if (type == "move") transform.position = v;
            else if (type == "rotate") transform.rotation = Quaternion.Euler(v);
            else if (type == "scale") transform.localScale = v;
        }
        if (type == "value")
        {
            Callback("onupdate", intValue ? (object)(int)Math.Round(t >= 1f ? to.x : v.x) : (t >= 1f ? to.x : v.x));
        }
        if (t >= 1f)
        {
            Destroy(this);
            Callback("oncomplete", args["oncompleteparams"]);
        }
    }

    void Callback(string key, object value)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = (args[key + "target"] as GameObject) ?? gameObject;
        target.SendMessage(method, value);
    }

    float Ease(float t)
    {
        // Without an easetype the stub eases linearly, unlike iTween, whose default is
        // easeOutExpo.
        EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
            default: return t;
        }
    }
}
