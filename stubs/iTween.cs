// Stand-in for the iTween library: a small working replacement written from its callers. MoveBy,
// RotateBy and ScaleBy add a tween to the object, which the player loop updates every frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    char kind;
    Vector3 from;
    float elapsed;
    bool begun, done;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args) { Add(target, 'm', args); }
    public static void RotateBy(GameObject target, Hashtable args) { Add(target, 'r', args); }
    public static void ScaleBy(GameObject target, Hashtable args) { Add(target, 's', args); }

    static void Add(GameObject target, char kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

    Vector3 Value
    {
        get { return kind == 'm' ? transform.localPosition : kind == 'r' ? transform.localEulerAngles : transform.localScale; }
        set { if (kind == 'm') transform.localPosition = value; else if (kind == 'r') transform.localEulerAngles = value; else transform.localScale = value; }
    }

    // After the delay the tween runs for 1 second, iTween's default time; pingPong comes back and
    // goes again for ever.
    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed - Get("delay", 0);
        if (done || t < 0) return;
        if (!begun) { begun = true; from = Value; }
        // Only pingPong loops here; iTween's "loop" type plays once, and a "time" entry is
        // ignored, where iTween uses it as the tween's length.
        if ((args["loopType"] as string) == "pingPong") { t %= 2; if (t > 1) t = 2 - t; }
        else if (t >= 1) { t = 1; done = true; }
        float eased = Ease(t);
        Vector3 value = from;
        for (int i = 0; i < 3; i++)
        {
            string axis = "xyz".Substring(i, 1);
            if (kind == 's') value[i] = from[i] * (1 + (Get(axis, 1) - 1) * eased);
            else value[i] = from[i] + Get(axis, 0) * (kind == 'r' ? 360 : 1) * eased;
        }
        Value = value;
    }

    float Ease(float t)
    {
        const double back = 1.70158 * 1.525;
        switch (args["easeType"] as string)
        {
            case "easeInOutExpo":
                if (t == 0 || t == 1) return t;
                return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, 10 - 20 * t)) / 2);
            case "easeInOutBack":
                double u = 2 * t;
                return (float)(u < 1 ? u * u * ((back + 1) * u - back) / 2 : ((u - 2) * (u - 2) * ((back + 1) * (u - 2) + back) + 2) / 2);
            default:
                return t == 1 ? 1 : (float)(1 - Math.Pow(2, -10 * t));
        }
    }
}
