// Stand-in for the Unity engine, not the engine: objects, components and the scene they live in,
// with only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies a prefab as Unity does: same tag, a copy of each component with its public and
        /// [SerializeField] fields (lists copied too), named "&lt;name&gt;(Clone)" and woken at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.position = position;
            foreach (Component part in original.components)
            {
                if (part is Transform) continue;
                Component clone = copy.AddComponent(part.GetType());
                foreach (FieldInfo field in Serialized(part.GetType()))
                {
                    object value = field.GetValue(part);
                    field.SetValue(clone, value is IList && !field.FieldType.IsArray ? Activator.CreateInstance(field.FieldType, value) : value);
                }
            }
            Engine.Awake(copy);
            return copy;
        }

        /// <summary>
        /// Removes a GameObject from the scene, or a component from its object, at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject obj in Engine.scene)
                foreach (Component part in obj.components)
                    if (type.IsInstanceOfType(part)) return part;
            return null;
        }

        /// <summary>
        /// The fields that Unity's serializer keeps: public or [SerializeField], declared below Component.
        /// </summary>
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the current scene, as in Unity.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component part in components)
                if (part is T found) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Public List fields that nothing sets start as empty lists, as Unity's serializer makes them.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component part = (Component)Activator.CreateInstance(type, true);
            part.gameObject = this;
            foreach (FieldInfo field in Serialized(type))
                if (field.GetValue(part) == null && typeof(IList).IsAssignableFrom(field.FieldType) && !field.FieldType.IsArray)
                    field.SetValue(part, Activator.CreateInstance(field.FieldType));
            components.Add(part);
            return part;
        }

        /// <summary>
        /// Searches the objects of the current scene only.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.scene.Find(obj => obj.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.FindAll(obj => obj.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Awake, Start, FixedUpdate, Update and OnCollisionEnter are found by name and called by Engine.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// Rotation is always identity here.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;

        public Vector3 TransformDirection(Vector3 direction)
        {
            return direction;
        }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }
}
