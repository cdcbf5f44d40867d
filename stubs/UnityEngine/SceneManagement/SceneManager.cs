// Stand-in for the Unity engine's API: the scenes that the host registers, and the frames it plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string pending;
        public static readonly List<GameObject> roots = new List<GameObject>();

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        // Clears the scene and builds the one registered under that name.
        public static void Load(string name)
        {
            roots.Clear();
            behaviours.Clear();
            destroyed.Clear();
            pending = null;
            scenes[name]();
        }

        // One frame: its input, the UI's handler, Start and Update, then Destroy and LoadLevel take effect.
        public static void Step(Touch[] touches, bool escapeUp, Action handler = null)
        {
            Input.touches = touches;
            Input.escapeUp = escapeUp;
            if (handler != null)
            {
                Run(handler);
            }
            foreach (var script in behaviours.ToArray())
            {
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (var script in behaviours.ToArray())
            {
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            foreach (var gone in destroyed)
            {
                gone.transform.parent = null;
                roots.Remove(gone);
                behaviours.RemoveAll(script => Tree(gone).Contains(script.gameObject));
            }
            destroyed.Clear();
            if (pending != null)
            {
                Load(pending);
            }
        }

        // Every object of the scene, each before its children.
        public static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject root) => root.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(root);

        internal static void Call(MonoBehaviour script, string method)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                Run(() => found.Invoke(script, null));
            }
        }

        // An exception from a script is printed as an error and the frame goes on.
        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException invocation ? invocation.InnerException : e;
                Console.WriteLine("error: " + cause.GetType().Name + ": " + cause.Message);
            }
        }
    }
}
