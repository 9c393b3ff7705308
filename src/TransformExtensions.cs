/*
 * Collects a transform's descendants depth-first in pre-order, always leaving out the starting
 * transform itself. The recursive helper adds matches to one shared list. It returns a function
 * that copies that list to an array, and the public methods call it at once.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions {
    public static Transform[] GetAllChildren(this Transform t)
    {
        return RecursiveGetAllWhere(t, new List<Transform>(), (Transform tran) => { return tran != t; })();
    }

    // get all children that pass
    public static Transform[] GetAllChildrenWhere(this Transform t, System.Predicate<Transform> p)
    {
        // The predicate only filters what gets added; the children of a rejected transform are
        // still visited.
        return RecursiveGetAllWhere(t, new List<Transform>(), (Transform tran) => { return tran != t && p(tran); })();
    }

    // recursively get the children
    static System.Func<Transform[]> RecursiveGetAllWhere(Transform t, List<Transform> l, System.Predicate<Transform> p)
    {
        // add condition to list of all transforms
        if (p(t))
        {
            l.Add(t);
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            // The function returned by each inner call is discarded, since every level writes into
            // the same list l.
            RecursiveGetAllWhere(t.GetChild(i), l, p);
        }

        return () => { return l.ToArray(); };
    }
}
