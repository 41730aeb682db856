// Stand-in for the Unity engine (UnityEngine.Sprite): blank placeholder sprites that have only a name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        private static readonly Dictionary<string, Sprite> byName = new Dictionary<string, Sprite>();

        public Rect textureRect => new Rect { size = new Vector2(100f, 100f) };

        // The placeholder for an asset name; the same name gives the same sprite, as one asset does in Unity.
        internal static Sprite Placeholder(string name)
        {
            if (!byName.TryGetValue(name, out Sprite sprite))
            {
                sprite = new Sprite();
                sprite.name = name;
                byName[name] = sprite;
            }
            return sprite;
        }
    }
}
