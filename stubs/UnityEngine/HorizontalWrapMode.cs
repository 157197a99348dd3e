// Stand-in for UnityEngine.HorizontalWrapMode (the engine is not available here).
namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
}
