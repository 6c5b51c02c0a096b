// Plain stand-in for the Unity engine: simple physics with box colliders (see Engine.Step).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    // A box centred on its transform, of the transform's localScale.
    public class Collider : Component
    {
        internal Bounds bounds
        {
            get { return new Bounds(transform.position, transform.localScale); }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Bounds box = collider.bounds;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
                float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { box.center.x - box.size.x / 2, box.center.y - box.size.y / 2, box.center.z - box.size.z / 2 };
                float[] max = { box.center.x + box.size.x / 2, box.center.y + box.size.y / 2, box.center.z + box.size.z / 2 };
                float enter = 0, exit = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; axis = i; }
                    if (t2 < exit) exit = t2;
                }
                if (enter > exit || axis < 0 || enter >= nearest) continue;
                nearest = enter;
                var normal = new float[3];
                normal[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo.point = ray.origin + ray.direction * enter;
                hitInfo.normal = new Vector3(normal[0], normal[1], normal[2]);
            }
            return nearest < float.MaxValue;
        }
    }
}
