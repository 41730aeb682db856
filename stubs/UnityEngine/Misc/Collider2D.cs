// Stand-in for the Unity engine (UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D): bounds only, no physics.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Bounds bounds => new Bounds(transform.position, WorldSize(WorldScale()));

        protected abstract Vector3 WorldSize(Vector3 scale);

        private Vector3 WorldScale()
        {
            Vector3 scale = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
                scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, scale.z * t.localScale.z);
            return scale;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        protected override Vector3 WorldSize(Vector3 scale) => new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        protected override Vector3 WorldSize(Vector3 scale)
        {
            float diameter = 2f * radius * System.Math.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return new Vector3(diameter, diameter, 0f);
        }
    }
}
