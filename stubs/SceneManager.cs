// Stand-in for Unity's scene manager and UI, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static List<(string name, Action build)> scenes = new();
        static int current;
        internal static int pending = -1;

        // The host's: adds a scene in build order.
        public static void Add(string name, Action build) => scenes.Add((name, build));
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// A name that was never added gives index -1 here, so nothing loads, whereas Unity reports
        /// an error.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => new() { name = scenes[current].name };

        internal static void Build()
        {
            current = pending;
            pending = -1;
            scenes[current].build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
