/*
 * Spreads the characters of a UI Text apart horizontally. Setting spacing marks the vertices
 * dirty, so the mesh is rebuilt through ModifyMesh. That method shifts each character's quad right
 * by its position in the line times a font-scaled step, then pulls each line back by an
 * alignment-dependent share of its added width.
 */
using System.Collections.Generic;
namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Letter Spacing", 14)]
    [RequireComponent(typeof(Text))]
    public class LetterSpacing : BaseMeshEffect
    {
        // Fields
        [SerializeField]
        private float m_spacing;

        protected LetterSpacing()
        {
        }

        // Properties
        public float spacing
        {
            get
            {
                return this.m_spacing;
            }
            set
            {
                if (this.m_spacing != value)
                {
                    this.m_spacing = value;
                    if (base.graphic != null)
                    {
                        base.graphic.SetVerticesDirty();
                    }
                }
            }
        }

        // Methods
        public override void ModifyMesh(VertexHelper helper)
        {
            // When the effect is inactive, the mesh passes through unchanged.
            if (this.IsActive())
            {
                Text text = base.GetComponent<Text>();
                List<UIVertex> stream = new List<UIVertex>();
                helper.GetUIVertexStream(stream);
                string[] lines = text.text.Split(new char[] { '\n' });
                // Spacing is in hundredths of the font size, so spacing 10 at font size 20 gives a
                // step of 2 units per character.
                float magnitude = (this.spacing * text.fontSize) / 100f;
                // This is the share of a line's added width to shift back: 0 for left, 0.5 for
                // centre and 1 for right.
                float alignmentFactor = 0f;
                int charIndex = 0;
                switch (text.alignment)
                {
                    case TextAnchor.UpperLeft:
                    case TextAnchor.MiddleLeft:
                    case TextAnchor.LowerLeft:
                        alignmentFactor = 0f;
                        break;
                    case TextAnchor.UpperCenter:
                    case TextAnchor.MiddleCenter:
                    case TextAnchor.LowerCenter:
                        alignmentFactor = 0.5f;
                        break;
                    case TextAnchor.UpperRight:
                    case TextAnchor.MiddleRight:
                    case TextAnchor.LowerRight:
                        alignmentFactor = 1f;
                        break;
                }

                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    // A line of 5 characters with step 2 widens by 8. Centred text shifts back 4,
                    // so its characters move by -4, -2, 0, 2 and 4.
                    float lineOffset = ((line.Length - 1) * magnitude) * alignmentFactor;
                    for (int j = 0; j < line.Length; j++)
                    {
                        // The stream holds six vertices, two triangles, per character, indexed
                        // across all lines.
                        int baseIndex = charIndex * 6;
                        int index1 = baseIndex;
                        int index2 = baseIndex + 1;
                        int index3 = baseIndex + 2;
                        int index4 = baseIndex + 3;
                        int index5 = baseIndex + 4;
                        int index6 = baseIndex + 5;
                        // The line stops once its character has no full quad left in the stream,
                        // which keeps the indexes inside the list.
                        if (index6 > (stream.Count - 1))
                        {
                            break;
                        }
                        // UIVertex is a struct, so each vertex is copied out, shifted and written
                        // back.
                        UIVertex vertex1 = stream[index1];
                        UIVertex vertex2 = stream[index2];
                        UIVertex vertex3 = stream[index3];
                        UIVertex vertex4 = stream[index4];
                        UIVertex vertex5 = stream[index5];
                        UIVertex vertex6 = stream[index6];
                        Vector3 offset = Vector3.right * ((magnitude * j) - lineOffset);
                        vertex1.position += offset;
                        vertex2.position += offset;
                        vertex3.position += offset;
                        vertex4.position += offset;
                        vertex5.position += offset;
                        vertex6.position += offset;
                        stream[index1] = vertex1;
                        stream[index2] = vertex2;
                        stream[index3] = vertex3;
                        stream[index4] = vertex4;
                        stream[index5] = vertex5;
                        stream[index6] = vertex6;
                        charIndex++;
                    }//End of j
                    // The '\n' that Split removed is counted as a character, so the next line
                    // starts one quad further on.
                    charIndex++;
                }//End of i
                // The shifted stream replaces the helper's contents as a flat list of triangles.
                helper.Clear();
                helper.AddUIVertexTriangleStream(stream);
            }
        }
    }//End of class LetterSpacing
}//End of namespace UnityEngine.UI
