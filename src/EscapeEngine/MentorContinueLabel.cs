/*
 * Shows or hides the mentor's continue hint by enabling its NGUI UILabel, fetched lazily, and can
 * copy that state onto another label.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorContinueLabel : MonoBehaviour 
	{
			
		private UILabel _label;
		
		UILabel label
		{
			get
			{
				if (_label == null)
				{
					_label = GetComponent<UILabel>();
				}
				return _label;
			}
		}

		public void Activate()
		{
			label.enabled = true;
		}
		
		public void Deactivate()
		{
			label.enabled = false;
		}

		public void SetSameValue(MentorContinueLabel newLabel)
		{
			if (label.enabled)
				newLabel.Activate();
			else
				newLabel.Deactivate();
		}
	}
}
