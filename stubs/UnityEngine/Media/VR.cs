// Stands in for Unity 5's UnityEngine.VR namespace: a script names it in a using directive and calls nothing in it.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
    }
}
