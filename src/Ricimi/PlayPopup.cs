using UnityEngine;

namespace Ricimi
{
	/// <summary>
	/// The level popup: it opens to full size and shows the stars the player achieved.
	/// </summary>
	public class PlayPopup : MonoBehaviour
	{
		public GameObject[] stars;

		public void Open()
		{
			transform.localScale = Vector3.one;
		}

		public void SetAchievedStars(int starsObtained)
		{
			for (var i = 0; i < stars.Length; i++)
			{
				stars[i].SetActive(i < starsObtained);
			}
		}
	}
}
