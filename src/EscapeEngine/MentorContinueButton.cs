/*
 * Continue button for the mentor panel: an NGUI click raises an event carrying the button, while
 * Activate and Deactivate turn its BoxCollider on or off so clicks can be allowed or blocked.
 * Every method fetches the collider lazily, so they work even if called before Awake.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorContinueButton : MonoBehaviour
	{
		public event OnMentorContinueButtonClick OnMentorContinueButtonClickEvent;
		BoxCollider _collider;

		void Awake()
		{
			if (_collider == null)
			{
				_collider = gameObject.GetComponent<BoxCollider>();
			}
		}

		private void OnClick()
		{
			if (OnMentorContinueButtonClickEvent != null)
			{
				OnMentorContinueButtonClickEvent.Invoke(this);
			}
		}

		public void Activate()
		{
			if (_collider == null)
			{
				_collider = gameObject.GetComponent<BoxCollider>();
			}
			_collider.enabled = true;
		}

		public void Deactivate()
		{
			if (_collider == null)
			{
				_collider = gameObject.GetComponent<BoxCollider>();
			}
			_collider.enabled = false;
		}

		public delegate void OnMentorContinueButtonClick(MentorContinueButton sender);

		/// <summary>
		/// Copies this button's collider state onto another button so two figures' buttons stay in
		/// step.
		/// </summary>
		public void SetSameValue(MentorContinueButton newButton)
		{
			if (_collider == null)
			{
				_collider = gameObject.GetComponent<BoxCollider>();
			}
			if (_collider.enabled)
				newButton.Activate();
			else
				newButton.Deactivate();
		}
	}
}
