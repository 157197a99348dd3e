// Stand-in for UnityEngine.Sprite (the engine is not available here): a blank placeholder asset.
namespace UnityEngine
{
    public sealed class Sprite : Object { }
}
