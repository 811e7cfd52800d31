// Stand-in for UnityEngine.SceneManagement and AsyncOperation: scenes are builders that the host
// registers per build index (no scene files); a load unloads the old scene's roots, runs the
// builder, wakes its objects and raises sceneLoaded, as Unity orders it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(Engine.LiveObjects(), go => go.transform.parent == null));
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Tuple<string, Action>> builders = new Dictionary<int, Tuple<string, Action>>();
        static readonly List<Tuple<int, AsyncOperation>> loading = new List<Tuple<int, AsyncOperation>>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Engine.resetHooks.Add(() => { builders.Clear(); loading.Clear(); sceneLoaded = null; active = new Scene(); });
        }

        /// <summary>Stand-in member: the host registers the builder of a build index.</summary>
        public static void AddScene(int buildIndex, string name, Action build) => builders[buildIndex] = Tuple.Create(name, build);

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            var b = builders[sceneBuildIndex];
            Engine.UnloadScene();
            active = new Scene { buildIndex = sceneBuildIndex, name = b.Item1 };
            Engine.Build(b.Item2);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            loading.Add(Tuple.Create(sceneBuildIndex, op));
            return op;
        }

        /// <summary>End of each frame: progress rises, and at 0.9 the next frame loads the scene.</summary>
        internal static void Tick()
        {
            foreach (var l in loading.ToArray())
            {
                if (l.Item2.progress < 0.9f)
                {
                    l.Item2.progress = Math.Min(0.9f, l.Item2.progress + 0.3f);
                    continue;
                }
                loading.Remove(l);
                LoadScene(l.Item1);
                l.Item2.progress = 1f;
                l.Item2.isDone = true;
            }
        }
    }
}
