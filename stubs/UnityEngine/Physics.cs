// Stand-in for the Unity engine's physics queries (UnityEngine is not rebuilt here). A
// MeshCollider's shape is its object's box: the unit cube under the object's world position,
// rotation and scale.
using System;

namespace UnityEngine
{
    public class Collider : Component { }

    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>
        /// The nearest box along the ray within maxDistance counts; a ray that starts inside or on a
        /// box does not hit that box.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            foreach (GameObject o in GameObject.scene)
            {
                MeshCollider collider = o.GetComponent<MeshCollider>();
                if (collider == null || !o.activeInHierarchy) continue;
                Quaternion toBox = Quaternion.Inverse(o.transform.rotation);
                Vector3 size = o.transform.lossyScale;
                Vector3 p = toBox * (origin - o.transform.position);
                Vector3 d = toBox * dir;
                float[] ps = { p.x / size.x, p.y / size.y, p.z / size.z };
                float[] ds = { d.x / size.x, d.y / size.y, d.z / size.z };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(ds[i]) < 1e-9f)
                    {
                        if (Math.Abs(ps[i]) > 0.5f) { exit = -1f; break; }
                        continue;
                    }
                    float t1 = (-0.5f - ps[i]) / ds[i], t2 = (0.5f - ps[i]) / ds[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > enter) { enter = t1; axis = i; }
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter > exit || enter <= 1e-5f || enter > nearest) continue;
                nearest = enter;
                Vector3 n = new Vector3(axis == 0 ? 1f : 0f, axis == 1 ? 1f : 0f, axis == 2 ? 1f : 0f);
                hitInfo.point = origin + dir * enter;
                hitInfo.normal = o.transform.rotation * (ds[axis] > 0 ? -n : n);
                hitInfo.collider = collider;
            }
            return hitInfo.collider != null;
        }
    }
}
