// Stand-in for the Unity engine (values, input, random, sprites, animators): not Unity, only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)System.Math.Round(f, System.MidpointRounding.ToEven);
        }

        public static int Clamp(int value, int min, int max)
        {
            return System.Math.Clamp(value, min, max);
        }
    }

    public enum KeyCode
    {
        Return,
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        /// <summary>True only during the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>An int from min included to max excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Component
    {
        internal float clipLength;

        /// <summary>
        /// In this stub, layerIndex is ignored and the length is the one read from the prefab file,
        /// whereas Unity reports the state playing on that layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { length = clipLength };
        }
    }
}
