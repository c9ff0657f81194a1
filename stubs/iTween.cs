// Stand-in for the iTween library: the calls src/ makes; the tweens themselves come later.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args) { }
    public static void RotateBy(GameObject target, Hashtable args) { }
    public static void ScaleBy(GameObject target, Hashtable args) { }
}
