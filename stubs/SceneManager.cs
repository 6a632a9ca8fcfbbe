// Stand-in for the Unity engine: scenes, which the host registers as builders by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        internal List<GameObject> roots;

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        internal static bool building;
        private static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static Scene active = new Scene { buildIndex = -1, roots = new List<GameObject>() };
        private static int? requested;

        public static void Register(int buildIndex, Action builder)
        {
            builders[buildIndex] = builder;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// Carried out at the end of the frame: every scene object not kept by DontDestroyOnLoad is
        /// destroyed, then the scene's builder runs.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            requested = sceneBuildIndex;
        }

        internal static void LoadRequested()
        {
            if (requested is not int buildIndex)
            {
                return;
            }
            requested = null;
            foreach (GameObject gameObject in active.roots.ToArray())
            {
                PlayerLoop.DestroyNow(gameObject);
            }
            active = new Scene { buildIndex = buildIndex, roots = new List<GameObject>() };
            building = true;
            try
            {
                // An index with no registered builder throws KeyNotFoundException here; Unity logs
                // an error instead.
                builders[buildIndex]();
            }
            finally
            {
                building = false;
            }
        }

        internal static void Enter(GameObject gameObject)
        {
            gameObject.inScene = true;
            active.roots.Add(gameObject);
            PlayerLoop.fresh.AddRange(gameObject.components);
        }

        internal static void Keep(GameObject gameObject)
        {
            // The object only leaves the list of roots; Unity moves it into a separate scene.
            active.roots.Remove(gameObject);
        }
    }
}
