// Stand-in for the Unity engine (UnityEngine.Object): not Unity, only the members the game calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = (original as GameObject).Copy();
            copy.transform.position = position;
            return copy as T;
        }

        /// <summary>Removes a scene object t seconds of game time from now, at the end of a frame.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy((GameObject)obj, t);
        }

        /// <summary>Every component of type T on the scene's active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.sceneObjects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }
}
