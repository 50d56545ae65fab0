// Stand-in for the Unity engine: its frame loop, coroutine scheduler and scene life cycle. Not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int frame;
            public double resumeAt;
        }

        internal static List<GameObject> sceneObjects = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();
        private static List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string sceneToLoad;
        private static int frame;
        private static double time;

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine started = new Routine { owner = owner };
            started.stack.Push(routine);
            routines.Add(started);
            Step(started);
        }

        /// <summary>Runs the routine until it waits: a nested IEnumerator runs to its end before its caller goes on.</summary>
        private static void Step(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                if (!top.MoveNext())
                {
                    routine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                    continue;
                }
                routine.frame = frame;
                routine.resumeAt = time + ((top.Current as WaitForSeconds)?.seconds ?? 0f);
                return;
            }
            routines.Remove(routine);
        }

        internal static void Destroy(GameObject obj, float t)
        {
            destroys.Add((obj, time + t));
        }

        internal static void RunFrame(float deltaTime, KeyCode[] keys)
        {
            frame++;
            time += deltaTime;
            keysDown = new HashSet<KeyCode>(keys);

            List<MonoBehaviour> behaviours = sceneObjects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frame && routine.resumeAt <= time)
                {
                    Step(routine);
                }
            }

            foreach ((GameObject obj, double at) in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove((obj, at));
                sceneObjects.Remove(obj);
                routines.RemoveAll(r => r.owner.gameObject == obj);
            }
            if (sceneToLoad != null)
            {
                sceneObjects.Clear();
                routines.Clear();
                destroys.Clear();
                SceneManager.activeScene = new Scene(sceneToLoad);
                sceneToLoad = null;
            }
        }
    }
}
