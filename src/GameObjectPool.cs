/*
 * Keeps a fixed set of inactive clones of a Resources prefab under a parent, hands them out and
 * takes them back. Free objects sit as a stack at the front of m_freeList, and handed-out ones sit
 * at the front of m_usedList. Both arrays are sized to the pool, so neither count can exceed it.
 */
using System;

using UnityEngine;

public class GameObjectPool
{
    public GameObjectPool(GameObject _parent, string _prefabPath, int _size)
    {
        m_parent = _parent;

        GameObject prefab = (GameObject)Resources.Load(_prefabPath);

        m_freeList = new GameObject[_size];
        m_numFree = _size;
        for (int i = 0; i < _size; ++i)
        {
            GameObject clone = (GameObject)UnityEngine.Object.Instantiate(prefab);
            clone.transform.parent = m_parent.transform;
            clone.SetActiveRecursively(false);
            m_freeList[i] = clone;
        }

        m_usedList = new GameObject[_size];
        m_numUsed = 0;
    }
    
    
    public GameObject AllocateObject()
    {
        // An empty pool returns null instead of growing.
        if (m_numFree == 0)
            return null;
            
        GameObject gameObject = m_freeList[--m_numFree];
        m_freeList[m_numFree] = null;
        m_usedList[m_numUsed++] = gameObject;
        
        gameObject.SetActiveRecursively(true);
        
        return gameObject;
    }
    
    
    public bool FreeObject(GameObject _gameObject)
    {
        // An object this pool did not hand out, or one already returned, is rejected with false.
        int used = Array.IndexOf(m_usedList, _gameObject);
        if (used < 0)
            return false;
            
        // The last used entry fills the removed slot, so the order of m_usedList is not kept.
        _gameObject.SetActiveRecursively(false);
          
        // remove the entry from the used list
        m_usedList[used] = m_usedList[--m_numUsed];
        m_usedList[m_numUsed] = null;   
            
        // A returned object goes on top of the free stack and is the next one handed out.
        m_freeList[m_numFree++] = _gameObject;        

        return true;
    }
    
    
    private GameObject m_parent;
    private GameObject[] m_freeList;
    private GameObject[] m_usedList;
    private int m_numFree;
    private int m_numUsed;
}
