using UnityEngine;

namespace Ricimi
{
	/*
	 * This script helps mute the background music when going into an options menu 
	 * and unmute it when leaving the menu.
	 */
	public class MuteBackgroundMusic : MonoBehaviour
	{
		private BackgroundMusic m_bgMusic;

		private void Awake()
		{
			// Found by exact object name. If the object or its component is missing, no fade
			// happens on either side.
			var bgMusicObject = GameObject.Find("BackgroundMusic");
			if (bgMusicObject != null)
			{
				m_bgMusic = bgMusicObject.GetComponent<BackgroundMusic>();
				if (m_bgMusic != null)
				{
					m_bgMusic.FadeOut();
				}
			}
		}

		private void OnDestroy()
		{
			// Fades in only when Awake found the music and faded it out.
			if (m_bgMusic != null)
			{
				m_bgMusic.FadeIn();
			}
		}
	}
}
