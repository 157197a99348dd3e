// Stand-in for UnityEngine's Resources (the engine is not available here): loads the assets the host registers with Add under a Resources path.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<(string path, Object asset)> s_Assets = new List<(string, Object)>();

        static Resources() => Engine.OnReset(s_Assets.Clear);

        public static void Add(string path, Object asset) => s_Assets.Add((path.Trim('/'), asset));

        public static Object[] LoadAll(string path)
        {
            path = path.Trim('/');
            return s_Assets.Where(a => path == "" || a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).ToArray();
        }
    }
}
