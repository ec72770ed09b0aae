using System;
using UnityEngine;

// Tells the app's scripts when the player comes back after a pause.
public class PBInfo : MonoBehaviour
{
	public static Action onResumeAfterPause;

	private bool m_paused = false;

	// Called by the engine when the app is paused (true) and resumed (false).
	public void OnApplicationPause(bool paused)
	{
		if (m_paused && !paused && onResumeAfterPause != null)
		{
			onResumeAfterPause();
		}
		m_paused = paused;
	}
}
