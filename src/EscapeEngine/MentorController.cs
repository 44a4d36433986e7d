/*
 * Runs the mentor panel: it looks up a localization key, splits the localized text at each part
 * marker string and shows one part at a time, advancing whenever a continue button or the lock
 * screen is clicked, and hides the panel after the last part. Static wrappers reach the single
 * scene instance, set in Start or found by the mentor panel tag, so other code needs no reference.
 * After each text change, MentorLeftRightController mirrors the right figure's text onto the left.
 */
using System;
using UnityEngine;

namespace EscapeEngine
{
	public class MentorController : MonoBehaviour
	{

		[SerializeField] private UILabel mentorTextLabel;
		[SerializeField] private MentorContinueButton continueButton;
		[SerializeField]  private MentorContinueButton continueLeftMentorButton;
		[SerializeField] private MentorContinueLabel continueLabel;
		[SerializeField] private MentorLockScreen lockScreen;
		
		public bool ActivateMentorOnStart;
		[SerializeField]
		[HideInInspector]
		string StartMentorInstruction;
		private string[] _instructions;
		
		[SerializeField]
		private MentorLeftRightController mentorLeftRightController;

		private bool _isMentorActive;
		private bool wasHiderActivate;
		private bool startShowText;
		private int _currentTextPartIndex;

		/// <summary>
		/// The getter searches by tag only while this is null and yields null when no object has
		/// the tag.
		/// </summary>
		private static MentorController _mentorController;
		static MentorController mentorController
		{
			get
			{
				if (_mentorController == null)
				{
					GameObject go = GameObject.FindGameObjectWithTag(TagConstants.kMentorPanel);
					if (go != null)
					{
						_mentorController = go.GetComponent<MentorController>();
					}
				}
				return _mentorController;
			}
		}

		public static void ShowGameMentor()
		{
			mentorController.ShowMentor();
		}

		public static void ShowGameMentor(string instructionText)
		{
			mentorController.ShowMentor(instructionText);
		}

		public static void HideGameMentor()
		{
			if (mentorController != null)
			{
				mentorController.HideMentor();
			}
		}

		public static void ShowInstruction(string instructionText)
		{
			mentorController.ShowInstructionText(instructionText);
		}
		
		public static void ShowLeftMentor()
		{
			mentorController.ShowLeftMentors();
		}
		
		public static void ShowRightMentor()
		{
			mentorController.ShowRightMentors();
		}
		
		// Use this for initialization
		void Start()
		{
			// Seeds the guard flag from the object's state, so the HideMentor call below really
			// deactivates a panel that starts active.
			_isMentorActive = gameObject.activeSelf;
			continueButton.OnMentorContinueButtonClickEvent += HandleOnMentorContinueButtonClickEvent;
			if (continueLeftMentorButton != null)
			{
				continueLeftMentorButton.OnMentorContinueButtonClickEvent += HandleOnMentorContinueButtonClickEvent;
			}
			lockScreen.OnMentorLockScreenClickEvent += HandleOnMentorLockScreenClickEvent;
			
			// Set before any show call so the static wrappers resolve to this instance.
			_mentorController = this;
			if (ActivateMentorOnStart)
			{
				ShowMentor(StartMentorInstruction);
			}
			else
			{
				HideMentor();
			}
		}
		void OnDestroy()
		{
			lockScreen.OnMentorLockScreenClickEvent -= HandleOnMentorLockScreenClickEvent;
			continueButton.OnMentorContinueButtonClickEvent -= HandleOnMentorContinueButtonClickEvent;
			if (continueLeftMentorButton != null)
			{
				continueLeftMentorButton.OnMentorContinueButtonClickEvent -= HandleOnMentorContinueButtonClickEvent;
			}
		}

		public string GetStartInstruction()
		{
			return StartMentorInstruction;
		}

		public void SetStartInstruction(string text)
		{
			StartMentorInstruction = text;
		}



		void HandleOnMentorLockScreenClickEvent(MentorLockScreen sender)
		{
			_currentTextPartIndex++;
			SwitchToTextPart(_currentTextPartIndex);
		}

		void HandleOnMentorContinueButtonClickEvent(MentorContinueButton sender)
		{
			_currentTextPartIndex++;
			SwitchToTextPart(_currentTextPartIndex);
		}
		#region show-hide methods
		/// <summary>
		/// When already visible, only the text is replaced and the part index restarts at zero.
		/// </summary>
		public void ShowMentor(string instructionText)
		{
			if (_isMentorActive)
			{
				ShowInstructionText(instructionText);
				return;
			}
			ShowMentor();
			ShowInstructionText(instructionText);
			lockScreen.Activate();
		}

		/// <summary>
		/// Guarded by the flag, so repeated calls do nothing; the left figure reappears only if it
		/// was last chosen.
		/// </summary>
		public void ShowMentor()
		{
			if (_isMentorActive)
				return;
			_isMentorActive = true;
			gameObject.SetActive(true);
			mentorLeftRightController.ShowMentor();
			lockScreen.Activate();
		}

		public void HideMentor()
		{
			if (!_isMentorActive)
				return;
			_isMentorActive = false;
			gameObject.SetActive(false);
			
			mentorLeftRightController.HideMentor();
            MentorHider.SetActive(false);
		}
		#endregion
		#region Methods to show the instructions
		[SerializeField] GameObject MentorHider;
		public void ShowInstructionText(string instructionText)
		{
			// Each new instruction restarts at its first part. Example: text holding one marker
			// between two non-empty parts gives two parts; the first click shows the second part
			// and the next click hides the mentor. Empty parts from adjacent markers are dropped.
			_currentTextPartIndex = 0;
			string[] splitCharacter = new[] {"<tc>"}; //если текст состоит из более чем одной части
			_instructions = Localization.Get(instructionText).Split(splitCharacter, StringSplitOptions.RemoveEmptyEntries);
			startShowText = true;
			SwitchToTextPart(_currentTextPartIndex);
			mentorLeftRightController.SetActualInformation();
		}

		void SwitchToTextPart(int textPartIndex)
		{
			// Part 0 shows silently and later parts play the tap sound. Once the index reaches the
			// part count, the continue button and lock screen are switched off, the tap sound
			// plays and the mentor hides, so text that yields no parts hides it at once.
			if (textPartIndex < _instructions.Length)
			{
				string currentText = _instructions[textPartIndex];
				mentorTextLabel.text = currentText;
				if (textPartIndex != 0)
				{
                    GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				}
				continueButton.Activate();
				continueLabel.Activate();
				lockScreen.Activate();
			}
			else
			{
				continueButton.Deactivate();
				lockScreen.Deactivate();
                GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				HideGameMentor();
			}
			mentorLeftRightController.SetActualInformation();
		}
		#endregion

		#region Mentor Manager
		public void ShowLeftMentors()
		{
			mentorLeftRightController.ShowLeftMentor();
			ShowMentor();
		}

		public void ShowRightMentors()
		{
			mentorLeftRightController.ShowRightMentor(); 
			ShowMentor();
		}
		#endregion
	}
}
