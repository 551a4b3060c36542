// Stands in for the iTween plug-in: a small replacement written from the game's calls, not from the plug-in.
// Each tween is a component on the animated object that eases its localScale over game time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInCubic, easeOutCubic, spring }

    Hashtable args;
    Vector3 from, to, shake;
    float time, delay, elapsed;
    EaseType ease;
    bool begun;

    /// <summary>Pairs of name and value.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Honours x, y, time, delay and easetype; an axis not named keeps its scale.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        tween.ease = (EaseType)args["easetype"];
    }

    /// <summary>Shakes the scale by up to amount, less and less until time is up, then puts it back; a new shake of a
    /// shaking object starts its time again.</summary>
    public static void ShakeScale(GameObject target, Vector3 amount, float time)
    {
        var tween = System.Array.Find(target.GetComponents<iTween>(), t => t.args == null) ?? target.AddComponent<iTween>();
        tween.shake = amount;
        tween.time = time;
        tween.elapsed = 0;
    }

    static float Number(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = transform.localScale;
            if (args != null) to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
        }
        float t = time > 0 ? Mathf.Clamp((elapsed - delay) / time, 0, 1) : 1;
        if (args != null)
            transform.localScale = from + (to - from) * Ease(t);
        else
            transform.localScale = from + shake * (Random.Range(-1f, 1f) * (1 - t));
        if (t >= 1) Destroy(this);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            default: return 1 - Mathf.Cos(t * Mathf.PI * 2.5f) * (1 - t) * (1 - t);
        }
    }
}
