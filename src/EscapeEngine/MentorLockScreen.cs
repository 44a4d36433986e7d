/*
 * Click catcher for the mentor panel: Activate and Deactivate toggle its game object, IsActive
 * reports that state, and each NGUI click raises an event carrying the sender.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorLockScreen : MonoBehaviour
	{
		public event OnMentorLockScreenClick OnMentorLockScreenClickEvent;

		public bool IsActive
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}

		void OnClick()
		{
			if (OnMentorLockScreenClickEvent != null)
			{
				OnMentorLockScreenClickEvent.Invoke(this);
			}
		}

		public delegate void OnMentorLockScreenClick(MentorLockScreen sender);
	}
}
