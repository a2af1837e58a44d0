// Stand-in for the Unity engine's player loop (UnityEngine is not rebuilt here): a fresh world,
// and one frame at a time for the start and the tests to drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>An empty scene, no input, the frame rate unset, PlayerPrefs read again.</summary>
        public static void Reset()
        {
            GameObject.scene.Clear();
            behaviours.Clear();
            Input.touches.Clear();
            Input.keys.Clear();
            Application.targetFrameRate = -1;
            Application.quit = false;
            AndroidJNI.refs.RemoveRange(1, AndroidJNI.refs.Count - 1);
            PlayerPrefs.Load();
        }

        /// <summary>
        /// One frame: the Starts that are due, in the order the behaviours were added, then every
        /// Update. Tweens are behaviours too, so they run after the scripts that made them.
        /// </summary>
        public static void Frame()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo method = FindMethod(b.GetType(), name);
            if (method != null) method.Invoke(b, null);
        }

        /// <summary>The named method of the type or its nearest base class, whatever its access.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name) return m;
                }
            }
            return null;
        }
    }
}
