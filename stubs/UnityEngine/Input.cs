// Stand-in for the Unity engine's API: the input, time and application calls; the host sets each frame's input.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static bool escapeUp;

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && escapeUp;
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
    }

    public static class Application
    {
        // Set by Quit: the player stops after this frame.
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }

        // The scene is replaced at the end of the frame; an unknown name changes nothing.
        public static void LoadLevel(string name)
        {
            if (SceneManager.scenes.ContainsKey(name))
            {
                SceneManager.pending = name;
            }
            else
            {
                Console.WriteLine("error: no scene named " + name);
            }
        }

        // No browser here.
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }
}
