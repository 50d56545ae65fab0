// Stand-in for the Unity engine (UnityEngine.UI): not Unity, only the members the game calls.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}
