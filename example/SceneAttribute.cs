using System;

namespace Example
{
    /// <summary>
    /// Marks a static scene builder: the start name typed on the command line and, when the game loads the scene
    /// under another name, the engine scene name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;
        public readonly string EngineName;

        public SceneAttribute(string name, string engineName = null)
        {
            Name = name;
            EngineName = engineName ?? name;
        }
    }
}
