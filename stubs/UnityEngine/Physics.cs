// Stand-in for the Unity engine's physics: bodies fall with gravity and move by their velocity,
// and the floor is the y of the object tagged "ground". Contacts between other objects are the
// host's to report.
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezePosition = 14, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        internal bool grounded;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    /// <summary>
    /// Empty here, unlike Unity's Ray, which carries an origin and a direction.
    /// </summary>
    public struct Ray
    {
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "player", "enemy", "edie", "dash", "skill", "attackPlDash", "gold", "effect", "", "ground" };

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        public static float gravity = -9.81f;

        static GameObject Ground()
        {
            return Engine.objects.FirstOrDefault(g => g.tag == "ground" && g.activeInHierarchy);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            var ground = Ground();
            // Unity tests every collider along the ray; here only the active ground object can be
            // hit, any downward direction counts as straight down, and the hit point is directly
            // below the origin.
            if (ground == null || direction.y >= 0f || (layerMask & (1 << ground.layer)) == 0) return false;
            var floor = ground.transform.position.y;
            if (origin.y < floor || origin.y - floor > maxDistance) return false;
            hitInfo = new RaycastHit { point = new Vector3(origin.x, floor, origin.z), collider = ground.GetComponent<Collider>() };
            return true;
        }

        internal static void Step()
        {
            var dt = Time.deltaTime;
            if (dt <= 0f) return;
            var ground = Ground();
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity.y += gravity * dt;
                var t = body.transform;
                var p = t.position;
                var c = body.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) == 0) p.x += body.velocity.x * dt;
                if ((c & RigidbodyConstraints.FreezePositionY) == 0) p.y += body.velocity.y * dt;
                if ((c & RigidbodyConstraints.FreezePositionZ) == 0) p.z += body.velocity.z * dt;
                if (ground == null) { t.position = p; continue; }
                var floor = ground.transform.position.y;
                var touches = p.y <= floor && body.velocity.y <= 0f;
                var col = body.GetComponent<Collider>();
                if (col != null && col.isTrigger)
                {
                    t.position = p;
                    if (touches && !body.grounded) body.gameObject.Message("OnTriggerEnter", ground.GetComponent<Collider>());
                }
                else
                {
                    if (touches)
                    {
                        p.y = floor;
                        body.velocity.y = 0f;
                    }
                    t.position = p;
                    if (touches) body.gameObject.Message(body.grounded ? "OnCollisionStay" : "OnCollisionEnter", new Collision { collider = ground.GetComponent<Collider>() });
                }
                body.grounded = touches;
            }
        }
    }
}
