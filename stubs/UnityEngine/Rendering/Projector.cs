// Stand-in for Unity 5's Projector and TextMesh: a TextMesh keeps its text; nothing is projected or drawn.
using System;

namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}
