// Stand-in of the Unity engine's player loop, for the host (a test or the example): runs frames over the scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static double time;
        static double unspentFixedTime;
        static readonly List<(GameObject target, double at)> destroys = new List<(GameObject, double)>();
        internal static string sceneToLoad;

        static float FrameLength => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;

        static MonoBehaviour[] Scripts() => scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>One frame: input, Start, FixedUpdate, Update, coroutines and invokes, then destroys and a scene load.</summary>
        public static void Step()
        {
            float frame = FrameLength * Time.timeScale;
            time += frame;
            Time.deltaTime = frame;
            Input.NextFrame();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.isActiveAndEnabled))
            {
                script.started = true;
                script.Call("Start");
            }
            for (unspentFixedTime += frame; unspentFixedTime >= Time.fixedDeltaTime - 1e-9; unspentFixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Time.deltaTime = frame;
            }
            Send("Update");
            foreach (MonoBehaviour script in Scripts())
            {
                script.RunDue();
            }
            foreach (var destroy in destroys.Where(d => d.at <= time + 1e-9).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.target);
            }
            if (sceneToLoad != null)
            {
                Clear();
                SceneManager.activeScene = sceneToLoad;
                sceneToLoad = null;
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script.isActiveAndEnabled)
                {
                    script.Call(message);
                }
            }
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            for (double passed = 0; passed < seconds - 1e-6; passed += FrameLength)
            {
                Step();
            }
        }

        /// <summary>Empties the scene and resets time, time scale, input and the active scene.</summary>
        public static void Reset()
        {
            Clear();
            time = unspentFixedTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            SceneManager.activeScene = "";
            sceneToLoad = null;
        }

        static void Clear()
        {
            destroys.Clear();
            scene.Where(o => o.transform.parent is null).ToList().ForEach(Remove);
        }

        internal static void Destroy(GameObject target, float delay) => destroys.Add((target, time + delay));

        /// <summary>
        /// Removed objects get OnDisable by way of SetActive(false) but never OnDestroy, which
        /// Unity calls for destroyed scripts that had been active.
        /// </summary>
        static void Remove(GameObject target)
        {
            if (target.destroyed)
            {
                return;
            }
            target.SetActive(false);
            target.transform.Link(null);
            MarkDestroyed(target);
        }

        static void MarkDestroyed(GameObject target)
        {
            target.destroyed = true;
            target.components.ForEach(c => c.destroyed = true);
            scene.Remove(target);
            target.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }

        /// <summary>Calls OnEnable / OnDisable where a script's enabled-and-active state changed; deactivation stops coroutines.</summary>
        internal static void Refresh(GameObject root)
        {
            bool active = root.activeInHierarchy;
            foreach (Behaviour behaviour in root.GetComponents<Behaviour>())
            {
                bool live = behaviour.isActiveAndEnabled;
                if (live != behaviour.live)
                {
                    behaviour.live = live;
                    (behaviour as MonoBehaviour)?.Call(live ? "OnEnable" : "OnDisable");
                }
                if (!active)
                {
                    (behaviour as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            root.transform.children.ToList().ForEach(child => Refresh(child.gameObject));
        }
    }
}
