// Stand-in for the Unity engine's render pipeline parts (UnityEngine.Rendering.Universal's
// Light2D; UnityEngine.Rendering and UnityEngine.UIElements are namespaces only). Nothing is drawn.
namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius = 1f;
    }
}

namespace UnityEngine.UIElements
{
    /// <summary>Only so that the namespace exists for a using directive.</summary>
    internal static class Namespace
    {
    }
}
