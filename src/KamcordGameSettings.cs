using UnityEngine;


// Initalizes any Kamcord specific game settings
public class KamcordGameSettings : MonoBehaviour
{
	// Called once on boot
	public static void Init()
	{
		// When Kamcord isn't used, notify our settings
		if (!CanBeEnabled)
		{
			Settings.KamcordEnabled = false;
		}
		
		// Possibly disable Anti-Aliasing
		ScreenSettings.DisableAntiAliasing = Settings.KamcordEnabled;
		Debug.Log("AA disabled is: " + ScreenSettings.DisableAntiAliasing);
	}
	

	
	// Is Kamcord allowed to be enabled?
	public static bool CanBeEnabled
	{
		get
		{
			return false;
		}
	}

}
