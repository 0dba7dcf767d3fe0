// Stand-in for the engine's colliders (UnityEngine): Collider, BoxCollider and CharacterController as world boxes (rotation and scale ignored); the trigger pass is in Loop.cs.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The world box the collider covers.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal bool IsLive
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        // A box 2r x height x 2r around position + center.
        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, new Vector3(2f * radius, height, 2f * radius)); }
        }

        // Moves the object; the ground plane y = 0 stops it and makes it grounded.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            if (to.y <= 0f)
            {
                to.y = 0f;
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }
            transform.position = to;
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
        }
    }
}
