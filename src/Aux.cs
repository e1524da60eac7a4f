/*
 * Returns a random point in the XZ plane at most radius from the origin, with y zero.
 */
using UnityEngine;

public static class Aux
{
    public static Vector3 RndXZCircle(float radius) {
        Vector2 point = Random.insideUnitCircle;
        return new Vector3(point.x, 0, point.y) * radius;
    }
}
