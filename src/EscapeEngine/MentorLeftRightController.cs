/*
 * Switches the mentor between a right and a left guide figure, each with its own text label,
 * continue label and continue button. The right figure's widgets are the source:
 * SetActualInformation copies its text and continue-control state onto the left figure.
 * isRightMentorActive keeps the last choice so ShowMentor can bring the left figure back when the
 * panel reopens.
 */
using UnityEngine;

namespace EscapeEngine
{
	public class MentorLeftRightController : MonoBehaviour
	{
		[SerializeField]
		private GameObject leftMentor;
		[SerializeField] private UILabel leftMentorTextLabel;
		[SerializeField] private MentorContinueLabel leftContinueLabel;
		[SerializeField] private MentorContinueButton leftContinueButton;
	
		[SerializeField]
		private GameObject rightMentor;
		[SerializeField] private UILabel rightMentorTextLabel;
		[SerializeField] private MentorContinueLabel rightContinueLabel;
		[SerializeField] private MentorContinueButton rightContinueButton;

		private string currentText;
	
		/// <summary>
		/// Defaults to the right figure, so ShowMentor activates nothing until ShowLeftMentor is
		/// called.
		/// </summary>
		private bool isRightMentorActive = true;
		
		#region show/hide-Methods
		public void ShowLeftMentor()
		{
			if (leftMentor != null)
			{
				leftMentor.SetActive(true);
			}
			if (rightMentor != null)
			{
				rightMentor.SetActive(false);
			}
			isRightMentorActive = false;
			SetActualInformation();
		}

		public void ShowRightMentor()
		{
			if (rightMentor != null)
			{
				rightMentor.SetActive(true);
			}
			if (leftMentor != null)
			{
				leftMentor.SetActive(false);
			}
			isRightMentorActive = true;
			SetActualInformation();
		}

		/// <summary>
		/// Copying runs one way only, from right to left, so it must follow every change to the
		/// right figure's text or controls.
		/// </summary>
		public void SetActualInformation()
		{
			rightContinueButton.SetSameValue(leftContinueButton);

			leftMentorTextLabel.text = rightMentorTextLabel.text;
			rightContinueLabel.SetSameValue(leftContinueLabel);
		}

		public void HideMentor()
		{
			leftMentor.SetActive(false);
		}

		public void ShowMentor()
		{
			if (!isRightMentorActive)
			{
				leftMentor.SetActive(true);
			}

		}

		public bool IsLeftMentorActive()
		{
			return leftMentor.activeSelf;
		}
	
		public bool IsRightMentorActive()
	
		{
			return rightMentor.activeSelf;
		}

		public void SetSimpleActiveMentor(bool isRight)
		{
			if (isRight)
			{
				rightMentor.SetActive(true);
			}
			else
			{
				leftMentor.SetActive(true);
			}
		}	
		public void SetActiveBoth()
		{
			rightMentor.SetActive(true);
			leftMentor.SetActive(true);
		}
		#endregion
	}
}
