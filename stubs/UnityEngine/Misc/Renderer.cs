// Stand-in for the Unity engine (UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material): draw state only, nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }

        private Material ownMaterial;

        // Its own material, made on first access as Unity does.
        public Material material => ownMaterial ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }
}
