// Stand-in for Unity: the UnityEngine.Playables namespace, which scripts import and do not use.
namespace UnityEngine.Playables
{
    internal static class Namespace { }
}
