using UnityEngine;

public class KamcordRaceRecorder : MonoBehaviour
{
	public UIBistateInteractivePanel	m_panel;
	public GameObject					m_button;
	public float						m_additionalCaptureTime = 2.0f; // Have Kamcord record an additional seconds, this is to handle the InstantReplay not always having the last second of action

	private void Awake()
	{
		// Disable Kamcord button if Kamcord isn't possible
		if (!Settings.KamcordEnabled && m_button != null)
		{
			Destroy(m_button);
			m_button = null;
		}
	}
	
	public void BringIn()
	{
		m_panel.BringIn();
	}
	
	public void Dismiss()
	{
		m_panel.Dismiss();
	}
}
