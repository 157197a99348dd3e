// The scenes of the build, made from the project's classes with blank placeholder art.
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public static void Declare()
        {
            Engine.AddScene(0, "Boot", BuildBoot);
        }

        public static void BuildBoot()
        {
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            camera.AddComponent<DontDestroyOnLoad>();
        }
    }
}
