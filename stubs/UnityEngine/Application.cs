// Stand-in for the Unity engine (Application, SystemLanguage, SceneManagement): not Unity, only the members the game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        French,
        Unknown
    }

    public static class Application
    {
        /// <summary>The language of the system's user interface culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// The host's call, which Unity has not: runs one frame after deltaTime seconds of game time, with the keys
        /// that went down in it. Start, Update, coroutines, then timed destroys and scene loading at the frame's end.
        /// </summary>
        public static void RunFrame(float deltaTime, params KeyCode[] keysDown)
        {
            Engine.RunFrame(deltaTime, keysDown);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        internal Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        /// <summary>Ends the current scene at the end of this frame: its objects and their coroutines are gone.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}
