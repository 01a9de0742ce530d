/*
 * Instantiates popupPrefab under the inherited canvas at zero scale, opens its PlayPopup, then
 * passes starsObtained to it.
 */
using UnityEngine;

namespace Ricimi
{
	public class PlayPopupOpener : PopupOpener
	{
		public int starsObtained;

		public override void OpenPopup()
		{
			var popup = Instantiate(popupPrefab);
			popup.SetActive(true);
			popup.transform.localScale = Vector3.zero;
			popup.transform.SetParent(m_canvas.transform, false);

			var popupScript = popup.GetComponent<PlayPopup>();
			popupScript.Open();

			popupScript.SetAchievedStars(starsObtained);
		}
	}
}
