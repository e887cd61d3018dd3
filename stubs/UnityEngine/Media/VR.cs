// Stands in for Unity 5's UnityEngine.VR namespace: no headset is present here.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled;
    }

    public static class VRDevice
    {
        public static bool isPresent { get { return false; } }
    }
}
