/*
 * Builds a Bounds from min and max corners, either returned or written to an out parameter. For
 * example, min (0,0,0) and max (2,4,6) give extents (1,2,3) and center (1,2,3).
 */
using UnityEngine; 

public static class BoundsUtils
{
    public static Bounds BoundsFromMinMax(Vector3 _min, Vector3 _max)
    {
        Vector3 extent = (_max - _min) * 0.5f;
        Bounds bounds = new Bounds();
        bounds.extents = extent;
        bounds.center = _min + extent;
        return bounds;
    }


    public static void BoundsFromMinMax(Vector3 _min, Vector3 _max, out Bounds o_bounds)
    {
        Vector3 extent = (_max - _min) * 0.5f;
        o_bounds = new Bounds();
        o_bounds.extents = extent;
        o_bounds.center = _min + extent;
    }
}
