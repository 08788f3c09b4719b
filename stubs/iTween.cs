// Stand-in for the iTween plugin: Hash and MoveBy, a component on the moved object that moves it by an
// amount over "time" with its ease, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    float duration = 1, elapsed, done;
    string easeType = "easeOutExpo";

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(number(args, "x"), number(args, "y"), number(args, "z"));
        if (args.ContainsKey("time")) tween.duration = number(args, "time");
        if (args.ContainsKey("easeType")) tween.easeType = args["easeType"].ToString();
    }

    static float number(Hashtable args, string key) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0; }

    float ease(float t)
    {
        switch (easeType)
        {
            case "linear": return t;
            case "easeOutExpo": return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            // Every ease other than linear and easeOutExpo runs as an in-out quadratic here,
            // unlike iTween, which has a curve for each named ease.
            default: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        float eased = ease(t);
        transform.Translate(amount * (eased - done));
        done = eased;
        if (t >= 1) Destroy(this);
    }
}
