// Stands in for Unity 5's UI Text (UnityEngine.UI) and TextAnchor (UnityEngine). The mesh is laid out simply: one quad
// of four vertices per character of the text (newlines and rich-text tags included, as the engine does), each
// fontSize * 0.6 wide and fontSize high, lines fontSize apart, placed by the alignment in the rect.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        protected Text() { }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                SetVerticesDirty();
            }
        }

        public Font font { get { return m_Font; } set { if (m_Font != value) { m_Font = value; SetAllDirty(); } } }
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); } } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); } } }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
            float advance = m_FontSize * 0.6f, height = m_FontSize, step = m_FontSize;
            string[] lines = m_Text.Split('\n');
            int col = (int)m_Alignment % 3, row = (int)m_Alignment / 3;
            float block = height + step * (lines.Length - 1);
            float top = row == 0 ? r.yMax : row == 1 ? r.center.y + block / 2f : r.yMin + block;
            Color32 c = color;
            for (int l = 0; l < lines.Length; l++)
            {
                string line = lines[l];
                float width = line.Length * advance;
                float x = col == 0 ? r.xMin : col == 1 ? r.center.x - width / 2f : r.xMax - width;
                float y = top - l * step;
                // The newline that ends every line but the last gets an empty quad at the line's end.
                int quads = line.Length + (l < lines.Length - 1 ? 1 : 0);
                for (int i = 0; i < quads; i++)
                {
                    float x0 = x + i * advance, x1 = i < line.Length ? x0 + advance : x0;
                    int start = vh.currentVertCount;
                    vh.AddVert(new Vector3(x0, y), c, new Vector2(0f, 1f));
                    vh.AddVert(new Vector3(x1, y), c, new Vector2(1f, 1f));
                    vh.AddVert(new Vector3(x1, y - height), c, new Vector2(1f, 0f));
                    vh.AddVert(new Vector3(x0, y - height), c, new Vector2(0f, 0f));
                    vh.AddTriangle(start, start + 1, start + 2);
                    vh.AddTriangle(start + 2, start + 3, start);
                }
            }
        }
    }
}
