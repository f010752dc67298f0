// Stand-in for the Unity engine's scene loading, not the engine itself: the host registers one builder
// a build index, and a load destroys every object of the scene, then runs the builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active;
        static int? pending;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>
        /// Takes place at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = pending.Value;
            pending = null;
            foreach (var root in Engine.objects.Where(g => g.transform.parent == null).ToList())
            {
                Engine.DestroyNow(root);
            }
            Engine.coroutines.Clear();
            Engine.due.Clear();
            builders[active]();
        }
    }
}
