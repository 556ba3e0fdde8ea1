// Stand-in for the Unity engine's objects, components and assets, written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object exists)
        {
            return exists != null && !exists.destroyed;
        }

        /// <summary>
        /// This marks the object and every component under it destroyed and takes a root out of the
        /// scene at once, unlike Unity, which destroys at the end of the current frame and until
        /// then still reports the object alive.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
                return;
            foreach (Component part in gameObject.GetComponentsInChildren(typeof(Component)))
            {
                part.destroyed = true;
                part.gameObject.destroyed = true;
            }
            Engine.scene.Remove(gameObject);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, so a component as original throws. Unity
            // clones that component's whole GameObject instead.
            GameObject copy = ((GameObject) original).Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.scene.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public GUITexture guiTexture
        {
            get { return (GUITexture) GetComponent(typeof(GUITexture)); }
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component) MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Renderer renderer
        {
            get { return (Renderer) GetComponent(typeof(Renderer)); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        /// <summary>Own components first, then each child's, depth first.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = components.FindAll(type.IsInstanceOfType);
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.transform.local = transform.local;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component part in components)
                if (part != transform)
                    copy.components.Add(part.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Copy().transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component CopyTo(GameObject owner)
        {
            Renderer copy = (Renderer) base.CopyTo(owner);
            copy.material = material.Copy();
            return copy;
        }
    }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;

        internal Material Copy()
        {
            return (Material) MemberwiseClone();
        }
    }

    public class GUIText : Component
    {
        public string text = "";
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
    }

    public class AudioSource : Component
    {
        public bool mute;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}
