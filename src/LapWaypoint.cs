using UnityEngine;

/// <summary>
/// Designates a point on a track that should be passed through by the player in order for a lap to count.
/// Lap waypoints can (should) be passed through in any order. They must all be passed through, however, 
/// for a player to complete a lap.
/// </summary>
public class LapWaypoint : MonoBehaviour
{
	/// <summary>
	/// If lap waypoints are to be passed through in a specific order, the sequence attribute is used to specify the required order.
	/// Order can start anywhere and does not have to be contiguous.
	/// </summary>
	public int m_sequence = 0;
	
	/// <summary>
	/// A LapWaypoint should only exist in "early development" scenes used before the LapWaypoint system was converted into LapGates
	/// Check to warn us out of our misery
	/// </summary>
	private void Start()
	{
		Debug.LogWarning("LapWaypoint is obselete", this);
	}
}
