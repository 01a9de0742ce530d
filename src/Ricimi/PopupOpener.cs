using UnityEngine;

namespace Ricimi
{
	/// <summary>
	/// Opens a new copy of the popup prefab under the canvas this opener sits in.
	/// </summary>
	public class PopupOpener : MonoBehaviour
	{
		public GameObject popupPrefab;

		protected Canvas m_canvas;

		protected void Awake()
		{
			m_canvas = GetComponentInParent<Canvas>();
		}

		public virtual void OpenPopup()
		{
			var popup = Instantiate(popupPrefab);
			popup.SetActive(true);
			popup.transform.SetParent(m_canvas.transform, false);
		}
	}
}
