using UnityEngine;
using System.Collections;

/// <summary>
/// Plays movies through the MoviePlayer.
/// Note: Currently used to display the logos on boot.
/// </summary>
public class MoviePlayer : MonoBehaviour
{
	public string[]   m_movies;
	public GameObject	m_raceControlPrefab;
	
	private IEnumerator Start ()
	{
		// Play movies, skip if they are disabled or not supported
		if ( m_movies != null && Platform.IsMoviePlayerAvailable )
		{
			for (int i = 0; i < m_movies.Length; ++i)
			{
				string movie = m_movies[i];
				yield return null;
				yield return null;

				// Play movie
				Handheld.PlayFullScreenMovie(movie
				                             ,Color.black
				                             ,FullScreenMovieControlMode.CancelOnInput
				                             ,FullScreenMovieScalingMode.AspectFit);		// Black bar for letterboxing
				
				// Not if the last movie
				if (i < m_movies.Length - 1)
				{
					yield return YieldCache.WaitForOneSecond;
				}
			}

			// Trigger GC to try to free up memory & video flip bug
			System.GC.Collect();
		}
		
		yield return null;

		// Boot to main menu
		GameObject raceControl = GameObject.FindGameObjectWithTag("RaceControl");
		if (raceControl == null) 
		{
			raceControl = Instantiate(m_raceControlPrefab) as GameObject;
		}
		
		GameManager gameManager = raceControl.GetComponent<GameManager>();
		gameManager.BootToTitleScreen();
	}
}
