// Stand-in for the Unity engine (Resources): not Unity. Loads from the Resources/ folder beside the program.
// A sprite is any file of that name; a prefab is a .prefab text file holding its animation's length in seconds,
// loaded as an object with an Animator.
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The asset at path under Resources/, without its extension; null where nothing stands there.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null)
            {
                return null;
            }
            if (typeof(T) == typeof(Sprite))
            {
                return new Sprite { name = Path.GetFileName(path) } as T;
            }
            if (typeof(T) == typeof(GameObject) && file.EndsWith(".prefab"))
            {
                GameObject prefab = new GameObject(Path.GetFileName(path), false);
                prefab.AddComponent<Animator>().clipLength = float.Parse(File.ReadAllText(file).Trim(), CultureInfo.InvariantCulture);
                return prefab as T;
            }
            return null;
        }
    }
}
