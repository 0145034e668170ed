using System;
using UnityEngine;

/// <summary>
/// MonoBehaviour that tracks instances of itself and offers a static accessor to get them in scene sorted by name.
/// </summary>
/// <typeparam name="T"> Type of MonoBehaviour to track. </typeparam>
public class IndexedMonoBehaviour<T>
	: MonoBehaviour
	where T : IndexedMonoBehaviour<T>
{
	/// <summary>
	/// Static accessor for all instances of T in the scene.
	/// </summary>
	private static T[] s_all = null;
	public static T[] All
	{
		get
		{
			if (s_all == null)
			{
				BuildAll();
			}
			return s_all;
		}
	}
	
	/// <summary>
	/// Index of the instance. Unique, in the range of 0 -> Number of active instances. Not guaranteed to remain constant across a single instance's life.
	/// </summary>
	private int m_index;
	public int Index
	{
		get { return m_index; }
	}
	
	/// <summary>
	/// Force rebuild next time All is accessed.
	/// </summary>
	protected virtual void Awake()
	{
		s_all = null;
	}
	
	/// <summary>
	/// Force rebuild next time All is accessed.
	/// </summary>
	protected virtual void OnDestroy()
	{
		s_all = null;
	}

	/// <summary>
	/// Internal Start, build our cached list of instances if we haven't already always on startup
	/// </summary>
	protected virtual void Start()
	{
		if (s_all == null)
		{
			BuildAll();
		}
	}
	
	/// <summary>
	/// Build the cached array.
	/// </summary>
	private static void BuildAll()
	{
		Type typeOfSelf = typeof(T);
		
		UnityEngine.Object[] foundObjs = UnityEngine.Object.FindObjectsOfType(typeOfSelf);
		
		if ( typeOfSelf == typeof(TrackObstacle) )
		{
			// For trackObstacles, sort by position
			Array.Sort(foundObjs, 0, foundObjs.Length, new GameObjectUtils.CompareByPosition());
		}
		else
		{
			// Otherwise sort by name
			Array.Sort(foundObjs, 0, foundObjs.Length, new GameObjectUtils.CompareByName());
		}

		s_all = new T[foundObjs.Length];
		for(int index=0; index != foundObjs.Length; index++)
		{
			T obj = foundObjs[index] as T;
			obj.m_index = index;
			s_all[index] = obj;
		}
	}
}
