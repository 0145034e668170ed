/*
 * Finds components by tag or through a child hierarchy, destroys children, and supplies comparers
 * for sorting by name or position. Each hierarchy walk is depth-first: an object's own components
 * come before those of its children, which are visited in index order. The private recursive
 * overloads append into one shared list, and the public entry point copies that list to an array.
 */
using System.Collections.Generic;
using UnityEngine; 

public static class GameObjectUtils
{
    public static T FindComponentWithTag<T>(string _tag) where T : Component
    {
        // Returns null when no active object has the tag. Otherwise it returns the first T on the
        // object that FindWithTag picks.
        GameObject gameObject = GameObject.FindWithTag(_tag);
        if (gameObject == null)
            return null;
        else
            return gameObject.GetComponent<T>();
    }


    public static T[] FindComponentsWithTag<T>(string _tag) where T : Component
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(_tag);
        if (gameObjects == null)
            return null;

        List<T> result = new List<T>();
        for (int i = 0; i < gameObjects.Length; ++i)
        {
            T[] components = gameObjects[i].GetComponents<T>();
            if (components != null && components.Length > 0)
            {
                result.AddRange(components);
            }
        }

        // Returns null, not an empty array, when no tagged object carries a T.
        if (result.Count == 0)
            return null;
        else
            return result.ToArray();
    }


    public static T GetComponentInChildren<T>(GameObject _gameObject) where T : Component
    {
        // The object itself is checked first, then each child subtree is searched fully in turn.
        // So a match deep inside child 0 wins over one directly on child 1.
        T component = _gameObject.GetComponent<T>();
        if (component != null)
            return component;

        Transform transform = _gameObject.transform;

        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);

            component = GetComponentInChildren<T>(child.gameObject);
            if (component != null)
                return component;
        }

        // component is null here, so a null result means there is no match anywhere in the
        // subtree.
        return component;
    }


    public static T[] GetComponentsInChildren<T>(GameObject _gameObject) where T : Component
    {
        List<T> results = new List<T>();
        results.AddRange(_gameObject.GetComponents<T>());

        Transform transform = _gameObject.transform;

        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);

            GetComponentsInChildren<T>(child.gameObject, results);
        }

        return results.ToArray();
    }

    // non-coroutine version of GetComponentsInChildren()
    // warning: slow for deep hierarchies
    private static void GetComponentsInChildren<T>(GameObject _gameObject, List<T> o_components) where T : Component
    {
        // add any matching components on _gameObject
        o_components.AddRange(_gameObject.GetComponents<T>());

        Transform transform = _gameObject.transform;

        // iterate over each child of _gameObject
        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);

            // recurse
            GetComponentsInChildren<T>(child.gameObject, o_components);
        }
    }

    /// <summary>
    /// This is the same walk as the generic version, with the component type given at run time.
    /// </summary>
    public static Component[] GetComponentsInChildren(GameObject _gameObject, System.Type _type)
    {
        List<Component> results = new List<Component>();
        results.AddRange(_gameObject.GetComponents(_type));

        Transform transform = _gameObject.transform;

        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);

            GetComponentsInChildren(child.gameObject, _type, results);
        }

        return results.ToArray();
    }

    public static void DestroyAllChildren(GameObject _gameObject)
    {
        Transform transform = _gameObject.transform;

        // Object.Destroy only takes effect after the current frame's update, so the child count
        // stays the same during the loop and every child is visited.
        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);
            Object.Destroy(child.gameObject);
        }
    }

    // non-coroutine version of GetComponentsInChildren()
    // warning: slow for deep hierarchies
    private static void GetComponentsInChildren(GameObject _gameObject, System.Type _type, List<Component> o_components)
    {
        // add any matching components on _gameObject
        o_components.AddRange(_gameObject.GetComponents(_type));

        Transform transform = _gameObject.transform;

        // iterate over each child of _gameObject
        for (int i = 0; i < transform.GetChildCount(); ++i)
        {
            Transform child = transform.GetChild(i);

            // recurse
            GetComponentsInChildren(child.gameObject, _type, o_components);
        }
    }

    #region Comparers
    /// <summary>
    /// Orders by name with string.CompareTo. It implements both comparer interfaces so it fits
    /// lists of GameObject or of Object.
    /// </summary>
    public struct CompareByName : IComparer<GameObject>, IComparer<Object>
    {
        public int Compare(GameObject a, GameObject b)
        {
            return a.name.CompareTo(b.name);
        }

        public int Compare(Object a, Object b)
        {
            return a.name.CompareTo(b.name);
        }
    }


    // function that will compare Vector3's, used to sort targets by position
    public struct CompareByPosition : IComparer<Object>
    {
        public int Compare(Object _a, Object _b)
        {
            // Both arguments must be Components. Anything else becomes null here, and the
            // transform access then throws.
            Component a = _a as Component;
            Component b = _b as Component;

            Vector3 aPos = a.transform.position;
            Vector3 bPos = b.transform.position;

            // Comparing x first - left to right
            if (aPos.x != bPos.x)
            {
                // Example: (1,0,5) against (2,0,9) gives -1 because x decides first, and (1,0,5)
                // against (1,0,9) gives 1 because the higher z comes first.
                return (aPos.x < bPos.x) ? -1 : 1;
            }
            // Then top to bottom (high z to low)
            else if (aPos.z != bPos.z)
            {
                // Higher z sorts first. y is never compared, so objects differing only in y compare
                // equal.
                return (aPos.z > bPos.z) ? -1 : 1;
            }

            return 0;
        }
    }
    #endregion
}
