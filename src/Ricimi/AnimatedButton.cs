/*
 * A left-button press on an active, interactable object fires the Animator's "Pressed" trigger,
 * then raises onClick 0.1 seconds later. The delay lets the press animation start before the
 * listeners run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Ricimi
{
	public class AnimatedButton : UIBehaviour, IPointerDownHandler
	{
		public bool interactable = true;

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		private Animator m_animator;

		protected override void Start()
		{
			base.Start();
			m_animator = GetComponent<Animator>();
		}

		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !interactable)
				return;

			Press();
		}

		private void Press()
		{
			if (!IsActive())
				return;

			m_animator.SetTrigger("Pressed");
			// Invoke looks up the method by its name string, so renaming InvokeOnClickAction
			// silently stops the delayed click.
			Invoke("InvokeOnClickAction", 0.1f);
		}

		private void InvokeOnClickAction()
		{
			m_OnClick.Invoke();
		}
	}
}
