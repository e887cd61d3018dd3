using UnityEngine;

namespace Example
{
    /// <summary>
    /// The developer's backend panel (IMGUI) against the game server's stand-in, started on this machine.
    /// </summary>
    public static class BackendScene
    {
        [Scene("backend")]
        public static void Build()
        {
            LoginScene.StartBackend();

            var panel = new GameObject("BackendTests");
            panel.SetActive(false);
            panel.AddComponent<BackendTests>();
            panel.SetActive(true);
        }
    }
}
