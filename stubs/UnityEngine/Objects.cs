// A stand-in for the Unity engine: its objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the object with its children and components into the scene, named name(Clone).
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject copy = Copy((GameObject) original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            if (parent != null) {
                copy.transform.SetParent(parent);
            }
            foreach (Component c in original.components.Skip(1)) {
                copy.Add(c.Copy());
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            Engine.Destroy((GameObject) obj);
        }

        /// <summary>
        /// Every component of type T on the scene's active objects, in the order they were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        bool inScene;

        public GameObject(string name) : this(name, true) {
        }

        /// <summary>
        /// An object outside the scene, such as a loaded prefab, runs nothing.
        /// </summary>
        internal GameObject(string name, bool inScene) {
            this.name = name;
            this.inScene = inScene;
            Add(new Transform());
            if (inScene) {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform) components[0]; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T) Add(new T());
        }

        internal Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour) {
                Engine.Added((MonoBehaviour) c);
            }
            return c;
        }

        /// <summary>
        /// The first component that is a T, which may be an interface.
        /// </summary>
        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy() {
            return (Component) MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Positions and rotations are kept in world space; moving an object moves its children along.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 worldPosition;

        public Vector3 position {
            get { return worldPosition; }
            set {
                Vector3 move = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) {
                    child.position += move;
                }
            }
        }

        public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);

        public Vector3 localEulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) {
            return children[index];
        }

        public void Rotate(Vector3 eulers) {
            rotation = rotation * Quaternion.Euler(eulers);
        }

        public void SetParent(Transform parent) {
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first camera of the active scene.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }
    }

    public class BoxCollider : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : Component
    {
    }
}
