/*
 * Seeds music_on and sound_on to 1 in PlayerPrefs on Awake and leaves any stored value untouched.
 */
using UnityEngine;

namespace Ricimi
{
	public class InitialPlayerPrefs : MonoBehaviour
	{
		private void Awake()
		{
			if (!PlayerPrefs.HasKey("music_on"))
			{
				PlayerPrefs.SetInt("music_on", 1);
			}

			if (!PlayerPrefs.HasKey("sound_on"))
			{
				PlayerPrefs.SetInt("sound_on", 1);
			}
		}
	}
}
