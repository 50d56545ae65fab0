// Stand-in for the Unity engine: its frame loop, coroutine scheduler and scene life cycle. Not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A running coroutine; yielding it waits until it has ended.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int frame;
        internal double resumeAt;
        internal Coroutine awaited;
    }

    internal static class Engine
    {
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        private static List<Coroutine> routines = new List<Coroutine>();
        private static List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string sceneToLoad;
        private static int frame;
        private static double time;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine started = new Coroutine { owner = owner };
            started.stack.Push(routine);
            routines.Add(started);
            Step(started);
            return started;
        }

        /// <summary>Runs the routine until it waits: a nested IEnumerator runs to its end before its caller goes on.</summary>
        private static void Step(Coroutine routine)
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
                routine.awaited = top.Current as Coroutine;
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
            // In this stub, coroutines keep running while their owner's object is inactive; Unity
            // stops a GameObject's coroutines when it is deactivated.
            foreach (Coroutine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frame && routine.resumeAt <= time
                    && !routines.Contains(routine.awaited))
                {
                    Step(routine);
                }
            }

            foreach ((GameObject obj, double at) in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove((obj, at));
                sceneObjects.Remove(obj);
                // In this stub, only the destroyed object itself leaves the scene, and only its
                // own coroutines stop; its children stay. Unity destroys children along with their
                // parent.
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
