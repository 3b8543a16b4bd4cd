// Stand-in for Unity: the render settings that scripts write. Nothing is drawn.
namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
        public static TransparencySortMode transparencySortMode { get; set; }
        public static Vector3 transparencySortAxis { get; set; } = new Vector3(0, 0, 1);
    }
}
