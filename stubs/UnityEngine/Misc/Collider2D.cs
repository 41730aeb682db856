// Stand-in for the Unity engine (UnityEngine.BoxCollider2D, CircleCollider2D): Unity's default sizes, no physics.
using System;

namespace UnityEngine
{
    public class BoxCollider2D : Behaviour
    {
    }

    public class CircleCollider2D : Behaviour
    {
        // The default radius 0.5, scaled by the larger of the object's x and y scales.
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.LossyScale;
                float diameter = Math.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                return new Bounds(transform.position, new Vector3(diameter, diameter, 0f));
            }
        }
    }
}
