// Stand-in for UnityEngine.VerticalWrapMode (the engine is not available here).
namespace UnityEngine
{
    public enum VerticalWrapMode { Truncate, Overflow }
}
