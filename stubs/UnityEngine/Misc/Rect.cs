// Stand-in for the Unity engine (UnityEngine.Rect): a 2D rectangle.
namespace UnityEngine
{
    public struct Rect
    {
        private float x;
        private float y;
        private float width;
        private float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }
}
