// Stands in for Unity 5's Sprite and Font (UnityEngine): named assets with no pixels or glyphs. A sprite knows its
// texture, its rect in pixels, its pivot and its pixels-per-unit, so its bounds in world units follow.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width, rect.height) / pixelsPerUnit;
                Vector2 center = new Vector2(rect.width / 2f - pivot.x, rect.height / 2f - pivot.y) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        // pivot is given as a fraction of the rect, as the engine takes it.
        public static Sprite Create(Texture texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit
            };
        }
    }

    public sealed class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }
    }
}
