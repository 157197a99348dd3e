// Stand-in for UnityEngine.FontStyle (the engine is not available here).
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
