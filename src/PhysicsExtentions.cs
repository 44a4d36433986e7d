/*
 * Raycast helpers that also draw debug lines in the Scene view. The first overload collects every
 * hit and returns the nearest one that does not belong to the given transform, so an object can
 * cast from inside its own collider. The second overload is a plain Physics.Raycast with a drawn
 * line.
 */
using UnityEngine;

public static class PhysicsExtentions
{
    public static bool Raycast(Transform ignoreObjTransform, Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask, Color color)
    {
        Debug.DrawLine(origin, origin + direction * distance, color, 1);
        Debug.DrawLine(origin, origin + direction * distance/10, Color.green, 2);

        float min = float.PositiveInfinity;

        RaycastHit[] infos = Physics.RaycastAll(origin, direction, distance, layerMask);
        // hitInfo stays default when no hit qualifies, so callers must check the return value.
        hitInfo = new RaycastHit();
        for (int i = 0; i < infos.Length; i++)
        {
            var info = infos[i];
            if (info.transform != ignoreObjTransform)
            {
                if (min > info.distance)
                {
                    min = info.distance;
                    hitInfo = info;
                }
            }
        }
        // The blue line marks the chosen hit.
        if (min != float.PositiveInfinity)
        {
            Debug.DrawLine(origin, origin + direction * hitInfo.distance, Color.blue, 1);
        }
        return min != float.PositiveInfinity;
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
    {
        Debug.DrawLine(origin, origin + direction * distance, Color.red, 0.5f);
        return Physics.Raycast(origin, direction, distance, layerMask);
    }
} // PhysicsExtentions
