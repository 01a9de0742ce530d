using System.Collections;
using UnityEngine;

namespace Ricimi
{
	/// <summary>
	/// The menu music. One instance plays its AudioSource across scene loads while "music_on" is 1,
	/// with its own volume that can be faded out and back in.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class BackgroundMusic : MonoBehaviour
	{
		public static BackgroundMusic Instance;

		public float fadeDuration = 0.5f;

		private AudioSource m_audioSource;
		private float m_volumeBeforeFade;
		private bool m_fadedOut;
		private Coroutine m_fadeRoutine;

		private void Awake()
		{
			// A copy arriving with a reloaded scene removes itself; the first instance keeps playing.
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			m_audioSource = GetComponent<AudioSource>();
		}

		private void Start()
		{
			// Read in Start, after InitialPlayerPrefs has set its defaults in Awake.
			if (Instance == this && PlayerPrefs.GetInt("music_on") == 1)
			{
				m_audioSource.Play();
			}
		}

		public float GetVolume()
		{
			return m_audioSource.volume;
		}

		public void SetVolume(float volume)
		{
			m_audioSource.volume = volume;
		}

		public void FadeOut()
		{
			// Faded out already, the volume it had is kept from the first fade.
			if (!m_fadedOut)
			{
				m_volumeBeforeFade = GetVolume();
				m_fadedOut = true;
			}
			FadeTo(0f);
		}

		public void FadeIn()
		{
			m_fadedOut = false;
			FadeTo(m_volumeBeforeFade);
		}

		private void FadeTo(float target)
		{
			if (m_fadeRoutine != null)
			{
				StopCoroutine(m_fadeRoutine);
			}
			m_fadeRoutine = StartCoroutine(Fade(target));
		}

		private IEnumerator Fade(float target)
		{
			var start = GetVolume();
			for (var t = 0f; t < fadeDuration; t += Time.deltaTime)
			{
				SetVolume(Mathf.Lerp(start, target, t / fadeDuration));
				yield return null;
			}
			SetVolume(target);
			m_fadeRoutine = null;
		}
	}
}
