// Stand-in for UnityEngine.Font (the engine is not available here): a placeholder asset.
namespace UnityEngine
{
    public sealed class Font : Object { }
}
