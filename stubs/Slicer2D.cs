// Stand-in for the Slicer2D asset: a line slice finds the bodies whose collider box the segment
// crosses, one Slice2D each; no mesh is cut.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Vector2D
{
    internal Vector2 vector;
    public Vector2D(Vector3 v) { vector = v; }
    public void Set(Vector2D v) { vector = v.vector; }
}

public class Pair2D
{
    public Vector2D A, B;
    public static Pair2D Zero() => new Pair2D { A = new Vector2D(Vector3.zero), B = new Vector2D(Vector3.zero) };
}

public class Slice2D
{
    public List<GameObject> gameObjects = new List<GameObject>();
}

public class Polygon2D { }

public class Slicer2DController : MonoBehaviour
{
    public List<Slice2D> LinerSliceInPublic(Pair2D slice)
    {
        var slices = new List<Slice2D>();
        foreach (var body in FindObjectsOfType<Rigidbody2D>())
        {
            var box = body.GetComponent<Collider2D>();
            if (box != null && Crosses(slice.A.vector, slice.B.vector, box.center - box.half, box.center + box.half))
                slices.Add(new Slice2D { gameObjects = { body.gameObject } });
        }
        return slices;
    }

    // Clips the segment a-b to the box, one axis at a time.
    static bool Crosses(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
    {
        float enter = 0, exit = 1;
        foreach (var (from, to, low, high) in new[] { (a.x, b.x, min.x, max.x), (a.y, b.y, min.y, max.y) })
        {
            if (from == to)
            {
                if (from < low || from > high) return false;
                continue;
            }
            float t0 = (low - from) / (to - from), t1 = (high - from) / (to - from);
            enter = Math.Max(enter, Math.Min(t0, t1));
            exit = Math.Min(exit, Math.Max(t0, t1));
        }
        return enter <= exit;
    }
}
