// Stand-in for iTween (the global-namespace tweening script): a small working replacement. Each
// tween is an iTween component added to the animated GameObject; it waits its delay, reads its
// start value, animates over Time.deltaTime with the ease given, then removes itself and calls
// "oncomplete" by name on "oncompletetarget" (the animated object by default) with
// "oncompleteparams", as the engine's SendMessage does. Only the calls and keys the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The eases the game names; easeInQuad is first so that an unset field means it, as in iTween.</summary>
    public enum EaseType { easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutExpo, easeInOutBack, linear }

    static readonly List<iTween> tweens = new List<iTween>();
    static readonly System.Random random = new System.Random();

    Hashtable args;
    string type, method;
    float time = 1f, delay, runningTime, percentage;
    EaseType easeType = EaseType.easeOutExpo;
    bool isLocal, isRunning, disposed;
    Vector3 from, to, last;
    Vector3[] path;
    Action<float> apply;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }

    public static void Stop(GameObject target)
    {
        foreach (var item in target.GetComponents<iTween>()) item.Dispose();
    }
    public static void Stop() { foreach (var item in Live()) item.Dispose(); }
    public static void Pause() { foreach (var item in Live()) item.enabled = false; }
    public static void Resume() { foreach (var item in Live()) item.enabled = true; }

    static List<iTween> Live()
    {
        tweens.RemoveAll(t => !t || t.disposed);
        return new List<iTween>(tweens);
    }

    /// <summary>Keys are read in lower case and numbers as floats, as iTween cleans its arguments.</summary>
    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        var clean = new Hashtable();
        foreach (DictionaryEntry e in args)
            clean[((string)e.Key).ToLowerInvariant()] = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
        var tween = target.AddComponent<iTween>();
        tween.args = clean;
        tween.type = type;
        tween.method = method;
        if (clean.Contains("time")) tween.time = (float)clean["time"];
        if (clean.Contains("delay")) tween.delay = (float)clean["delay"];
        if (clean.Contains("islocal")) tween.isLocal = (bool)clean["islocal"];
        object ease = clean["easetype"];
        if (ease is EaseType et) tween.easeType = et;
        else if (ease is string name)
        {
            if (Enum.TryParse(name, true, out EaseType parsed)) tween.easeType = parsed;
            else Debug.LogWarning("iTween: Unsupported easeType supplied! Default will be used.");
        }
        tweens.Add(tween);
    }

    void Update()
    {
        if (disposed) return;
        if (!isRunning)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
            TweenStart();
        }
        // Each tween runs once and removes itself, so a "looptype" argument is ignored in this
        // stub, unlike iTween, which can loop or ping-pong.
        if (percentage < 1f)
        {
            apply(percentage);
            // Time.deltaTime is always used, so an "ignoretimescale" argument has no effect in
            // this stub, unlike iTween.
            runningTime += Time.deltaTime;
            percentage = time > 0f ? runningTime / time : 1f;
        }
        else
        {
            isRunning = false;
            apply(1f);
            Dispose();
            // Only "oncomplete" is called in this stub; iTween also sends the "onstart" and
            // "onupdate" callbacks by name, and they are never raised here.
            CallBack("oncomplete");
        }
    }

    /// <summary>A new tween replaces a running one of the same kind on the object.</summary>
    void TweenStart()
    {
        foreach (var item in GetComponents<iTween>())
            if (item != this && item.isRunning && item.type == type && item.method == method) item.Dispose();
        Transform t = transform;
        switch (type)
        {
            case "move":
                from = isLocal ? t.localPosition : t.position;
                if (args.Contains("path")) { MakePath((Vector3[])args["path"]); apply = ApplyPath; }
                else { to = Target(from, "position"); apply = ApplyMove; }
                break;
            case "rotate":
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                if (method == "by") { to = from + Target(Vector3.zero, "amount") * 360f; apply = ApplyRotateBy; }
                else
                {
                    to = Target(from, "rotation");
                    to = new Vector3(Clerp(from.x, to.x), Clerp(from.y, to.y), Clerp(from.z, to.z));
                    apply = ApplyRotateTo;
                }
                break;
            case "scale":
                from = t.localScale;
                to = Target(from, "scale");
                apply = p => t.localScale = Lerp(from, to, Ease(p));
                break;
            case "shake":
                from = isLocal ? t.localPosition : t.position;
                to = Target(Vector3.zero, "amount");
                apply = ApplyShake;
                break;
            case "punch":
                to = Target(Vector3.zero, "amount");
                apply = ApplyPunch;
                break;
        }
        // In this stub a path tween keeps its "time" even when "speed" is given, unlike iTween,
        // which divides the path's length by the speed.
        if (args.Contains("speed") && path == null) time = Vector3.Distance(from, to) / (float)args["speed"];
        isRunning = true;
    }

    /// <summary>The whole vector under its key, or each of "x", "y", "z" over the start.</summary>
    Vector3 Target(Vector3 start, string key)
    {
        if (args.Contains(key)) return (Vector3)args[key];
        if (args.Contains("x")) start.x = (float)args["x"];
        if (args.Contains("y")) start.y = (float)args["y"];
        if (args.Contains("z")) start.z = (float)args["z"];
        return start;
    }

    float Ease(float p)
    {
        if (p >= 1f) return 1f;
        switch (easeType)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutCubic: p -= 1f; return p * p * p + 1f;
            case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
            case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * p);
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                p *= 2f;
                if (p < 1f) return 0.5f * (p * p * ((s + 1f) * p - s));
                p -= 2f;
                return 0.5f * (p * p * ((s + 1f) * p + s) + 2f);
            default: return p;
        }
    }

    /// <summary>Not clamped: easeInOutBack goes past both ends.</summary>
    static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

    void SetPosition(Vector3 v)
    {
        if (isLocal) transform.localPosition = v; else transform.position = v;
    }

    void ApplyMove(float p) { SetPosition(Lerp(from, to, Ease(p))); }

    /// <summary>A Catmull-Rom curve through the path (from the current place first unless "movetopath" is false).</summary>
    void MakePath(Vector3[] points)
    {
        bool plotStart = from != points[0] && !(args.Contains("movetopath") && !(bool)args["movetopath"]);
        var pts = new List<Vector3> { Vector3.zero };
        if (plotStart) pts.Add(from);
        pts.AddRange(points);
        pts.Add(Vector3.zero);
        int n = pts.Count;
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[n - 1] = pts[n - 2] + (pts[n - 2] - pts[n - 3]);
        path = pts.ToArray();
    }

    Vector3 PathPoint(float t)
    {
        int sections = path.Length - 3;
        int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    void ApplyPath(float p)
    {
        SetPosition(PathPoint(Ease(p)));
        if (args.Contains("orienttopath") && (bool)args["orienttopath"])
        {
            Vector3 ahead = PathPoint(Mathf.Clamp01(Ease(Mathf.Min(p + 0.05f, 1f))));
            transform.LookAt(isLocal && transform.parent != null ? transform.parent.TransformPoint(ahead) : ahead);
        }
    }

    static float Clerp(float start, float end)
    {
        float d = end - start;
        return d < -180f ? start + 360f + d : d > 180f ? start - 360f + d : end;
    }

    void ApplyRotateTo(float p)
    {
        Quaternion q = Quaternion.Euler(Lerp(from, to, Ease(p)));
        if (isLocal) transform.localRotation = q; else transform.rotation = q;
    }

    /// <summary>Turns by the eased share of the amount since the last frame, about the object's own axes.</summary>
    void ApplyRotateBy(float p)
    {
        Vector3 now = Lerp(from, to, Ease(p)) - from;
        // A "space" argument is ignored in this stub, so the turn is always about the object's own
        // axes, which iTween uses only by default.
        transform.localRotation = transform.localRotation * Quaternion.Euler(now - last);
        last = now;
    }

    /// <summary>A random offset within the amount, shrinking to none at the end.</summary>
    void ApplyShake(float p)
    {
        float k = 1f - p;
        SetPosition(from + new Vector3(Shake(to.x * k), Shake(to.y * k), Shake(to.z * k)));
    }

    static float Shake(float range) { return (float)(random.NextDouble() * 2.0 - 1.0) * range; }

    /// <summary>iTween's punch: a bounce out along the amount that dies away; moved about the object's own axes.</summary>
    void ApplyPunch(float p)
    {
        Vector3 now = new Vector3(Punch(to.x, p), Punch(to.y, p), Punch(to.z, p));
        transform.Translate(now - last, Space.Self);
        last = now;
    }

    static float Punch(float amplitude, float p)
    {
        if (p <= 0f || p >= 1f) return 0f;
        return amplitude * Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 2f * Mathf.PI / 0.3f);
    }

    void Dispose()
    {
        disposed = true;
        tweens.Remove(this);
        Destroy(this);
    }

    /// <summary>Calls the named method on every MonoBehaviour of the target that has it, as SendMessage does.</summary>
    void CallBack(string key)
    {
        if (!(args[key] is string name)) return;
        var target = args.Contains(key + "target") ? args[key + "target"] as GameObject : gameObject;
        if (!target) return;
        object param = args[key + "params"];
        foreach (var mb in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = null;
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1 && (m == null || c.GetParameters().Length == 1)) m = c;
            if (m == null) continue;
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { param } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
