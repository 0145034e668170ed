/*
 * Small generic helpers: an ordering check for arrays, a length that tolerates null, and a copy of
 * a list into a list of objects.
 */
using System.Collections.Generic;
using UnityEngine; 

public static class ArrayUtils
{
    public static bool IsOrdered<T>(T[] _array, IComparer<T> _comparer)
    {
        // Neighbours are compared pair by pair, so equal neighbours pass, and arrays with zero or
        // one element count as ordered.
        for (int i = 1; i < _array.Length; ++i)
        {
            if (_comparer.Compare(_array[i - 1], _array[i]) > 0)
                return false;
        }

        return true;
    }


    public static int Length<T>(T[] _array)
    {
        return _array != null ? _array.Length : 0;
    }


    /// <summary>
    /// Null input gives null. Otherwise a new list holds the same references in the same order.
    /// </summary>
    public static List<object> ToObjectList<T>(List<T> _list) where T : class
    {
        if (_list == null)
        {
            return null;
        }

        List<object> result = new List<object>();
        for (int i = 0; i < _list.Count; ++i)
        {
            result.Add(_list[i]);
        }

        return result;
    }
}
