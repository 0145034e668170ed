// Stand-in for the game engine (Unity), which is not rebuilt here: its objects, components and
// messages, as far as the game's scripts call them. Engine.cs holds the player loop that drives them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool m_destroyed;

        public static Object Instantiate(Object _original)
        {
            return Engine.Instantiate(_original);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object _object)
        {
            Engine.s_pendingDestroys.Add(_object);
        }

        public static void DontDestroyOnLoad(Object _object)
        {
            GameObject gameObject = _object as GameObject ?? ((Component)_object).gameObject;
            gameObject.m_keepOnLoad = true;
        }

        /// <summary>
        /// The live components of the type, in an array of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type _type)
        {
            Component[] found = Engine.LiveObjects().SelectMany(g => g.m_components).Where(_type.IsInstanceOfType).ToArray();
            Object[] result = (Object[])Array.CreateInstance(_type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        public GameObject(string _name)
        {
            name = _name;
            // The transform is kept outside m_components here, so GetComponent<Transform>() and
            // GetComponents give no Transform, unlike Unity, where the Transform is always among
            // an object's components.
            transform = new Transform(this);
            Engine.s_objects.Add(this);
        }

        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// In the scene, active and not destroyed: what the engine updates and the finds see.
        /// </summary>
        internal bool IsLive
        {
            get { return !m_destroyed && activeInHierarchy && !IsPrefab; }
        }

        internal bool IsPrefab
        {
            get { return m_isPrefab || (transform.parent != null && transform.parent.gameObject.IsPrefab); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component component = (Component)Activator.CreateInstance(_type, true);
            component.gameObject = this;
            m_components.Add(component);
            if (IsLive)
            {
                Engine.Awake(component);
            }

            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return m_components.OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type _type)
        {
            return m_components.Where(_type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// An object that becomes live wakes the components that have not woken yet.
        /// </summary>
        public void SetActiveRecursively(bool _active)
        {
            m_activeSelf = _active;
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.SetActiveRecursively(_active);
            }

            if (IsLive)
            {
                m_components.ForEach(Engine.Awake);
            }
        }

        public static GameObject FindWithTag(string _tag)
        {
            return FindGameObjectWithTag(_tag);
        }

        public static GameObject FindGameObjectWithTag(string _tag)
        {
            return FindGameObjectsWithTag(_tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string _tag)
        {
            // A tag that no object carries gives an empty array in this stub, with no check that
            // the tag is defined, unlike Unity, which throws for a tag that is not defined.
            return Engine.LiveObjects().Where(g => g.tag == _tag).ToArray();
        }

        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isPrefab;
        internal bool m_keepOnLoad;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the method on every component of the object, passing the value where it takes one.
        /// </summary>
        public void SendMessage(string _methodName, object _value)
        {
            bool received = false;
            foreach (Component component in gameObject.m_components.ToArray())
            {
                received |= component.Send(_methodName, _value);
            }

            if (!received)
            {
                Debug.LogError("SendMessage " + _methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Calls a message by name, public or not, inherited ones included. False when there is none.
        /// </summary>
        internal bool Send(string _message, params object[] _args)
        {
            return Send(_message, out object result, _args);
        }

        internal bool Send(string _message, out object o_result, params object[] _args)
        {
            o_result = null;
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == _message);
                if (method != null)
                {
                    object[] args = _args.Take(method.GetParameters().Length).ToArray();
                    o_result = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return true;
                }
            }

            return false;
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        public bool useGUILayout = true;

        internal bool m_awoken;
        internal bool m_started;
    }

    public sealed class Transform : Component
    {
        internal Transform(GameObject _gameObject)
        {
            gameObject = _gameObject;
        }

        /// <summary>
        /// Position and rotation are stored as set and do not follow the parent here, unlike Unity,
        /// where they are world values derived through the parent chain, so moving a parent moves
        /// its children.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
            }
        }

        public int GetChildCount()
        {
            return m_children.Count;
        }

        public Transform GetChild(int _index)
        {
            return m_children[_index];
        }

        private Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string _menuName)
        {
        }
    }
}
