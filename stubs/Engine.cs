// Stand-in for the Unity engine's frame loop, input, GUI, screen, time and application, written from
// the scripts' calls. The start fills the scene, sets the input for each frame and calls Frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene's root objects; Instantiate adds its copies, Destroy takes them out.</summary>
        public static List<GameObject> scene = new List<GameObject>();

        /// <summary>Main and Start once for each new behaviour, then Update for each, then OnGUI.</summary>
        public static void Frame()
        {
            List<Component> behaviours = new List<Component>();
            foreach (GameObject root in scene)
                behaviours.AddRange(root.GetComponentsInChildren(typeof(MonoBehaviour)));
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Main");
                    Send(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in behaviours)
                Send(behaviour, "Update");
            GUI.drawn.Clear();
            foreach (MonoBehaviour behaviour in behaviours)
                Send(behaviour, "OnGUI");
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, Type.EmptyTypes);
            if (method == null || !behaviour)
                return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException error)
            {
                Console.Error.WriteLine(error.InnerException);
            }
        }
    }

    public static class Input
    {
        /// <summary>Buttons that went down, are held, and came up in this frame.</summary>
        public static HashSet<string> pressed = new HashSet<string>(), held = new HashSet<string>(), released = new HashSet<string>();
        /// <summary>Screen pixels, origin bottom left.</summary>
        public static Vector3 mousePosition;
        /// <summary>A click lands at mousePosition in this frame.</summary>
        public static bool clicked;

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return released.Contains(buttonName);
        }
    }

    public static class GUI
    {
        /// <summary>The buttons drawn in this frame: label or texture name, and rect.</summary>
        public static List<(string label, Rect rect)> drawn = new List<(string label, Rect rect)>();

        public static bool Button(Rect position, string text)
        {
            drawn.Add((text, position));
            Vector3 pointer = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0);
            return Input.clicked && position.Contains(pointer);
        }

        public static bool Button(Rect position, Texture image)
        {
            return Button(position, image.name);
        }
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Time
    {
        /// <summary>The fixed frame step.</summary>
        public static float deltaTime;
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>The frame loop stops after this frame.</summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
