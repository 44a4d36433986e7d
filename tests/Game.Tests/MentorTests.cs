/*
 * Builds a mentor panel by hand and wires the controllers' private fields to it by name. The panel
 * has a right side and a hidden left side, each with a text label, continue button and hint, plus
 * a lock screen and a hider. Tests drive it through its instance and the static MentorController
 * calls. They check labels, which side is shown and whether the continue colliders are enabled.
 * Instruction text is split into parts at "<tc>", and each continue click shows the next part.
 */
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MentorTests : GameTest
	{
		MentorController mentor;
		GameObject left, right, hider;
		UILabel label, leftLabel;
		MentorContinueButton button, leftButton;
		MentorLockScreen lockScreen;

		void Build(bool showOnStart, string instruction)
		{
			GameObject panel = new GameObject("Mentor") { tag = TagConstants.kMentorPanel };
			mentor = panel.AddComponent<MentorController>();
			MentorLeftRightController sides = panel.AddComponent<MentorLeftRightController>();
			right = new GameObject("Right");
			left = new GameObject("Left");
			hider = new GameObject("Hider");
			hider.AddComponent<MentorHiderController>();
			foreach (GameObject side in new[] { right, left, hider })
				side.transform.parent = panel.transform;
			// The left side starts hidden, so the right side is shown unless a test picks the
			// left.
			left.SetActive(false);
			label = Make<UILabel>("Text", right);
			leftLabel = Make<UILabel>("Text", left);
			button = Make<BoxCollider>("Continue", right).gameObject.AddComponent<MentorContinueButton>();
			leftButton = Make<BoxCollider>("Continue", left).gameObject.AddComponent<MentorContinueButton>();
			MentorContinueLabel hint = Make<UILabel>("Hint", right).gameObject.AddComponent<MentorContinueLabel>();
			lockScreen = Make<MentorLockScreen>("LockScreen", panel);
			Set(sides, "rightMentor", right);
			Set(sides, "leftMentor", left);
			Set(sides, "rightMentorTextLabel", label);
			Set(sides, "leftMentorTextLabel", leftLabel);
			Set(sides, "rightContinueButton", button);
			Set(sides, "leftContinueButton", leftButton);
			Set(sides, "rightContinueLabel", hint);
			Set(sides, "leftContinueLabel", Make<UILabel>("Hint", left).gameObject.AddComponent<MentorContinueLabel>());
			Set(mentor, "mentorTextLabel", label);
			Set(mentor, "continueButton", button);
			Set(mentor, "continueLeftMentorButton", leftButton);
			Set(mentor, "continueLabel", hint);
			Set(mentor, "lockScreen", lockScreen);
			Set(mentor, "mentorLeftRightController", sides);
			Set(mentor, "MentorHider", hider);
			mentor.ActivateMentorOnStart = showOnStart;
			// Set before the first frame so that, with showOnStart true, the mentor opens already
			// showing this text.
			mentor.SetStartInstruction(instruction);
			Frames(1);
		}

		/// <summary>
		/// A continue button counts as usable when its BoxCollider is enabled.
		/// </summary>
		static bool On(MentorContinueButton b) { return b.GetComponent<BoxCollider>().enabled; }

		[Fact]
		public void InstructionPartsAdvanceOnContinueAndLockScreenThenTheMentorHides()
		{
			Build(true, "Look around<tc>Find the key");
			Assert.True(mentor.gameObject.activeSelf);
			Assert.Equal("Look around", label.text);
			Assert.Equal("Look around", leftLabel.text);
			Assert.True(On(button) && On(leftButton));

			// The first click moves to the second part. Clicking the lock screen on the last part
			// closes the mentor, hides the lock screen and hider, and disables both buttons.
			button.SendMessage("OnClick", null);
			Assert.Equal("Find the key", leftLabel.text);
			lockScreen.SendMessage("OnClick", null);
			Assert.False(mentor.gameObject.activeSelf || lockScreen.gameObject.activeSelf || hider.activeSelf);
			Assert.False(On(button) || On(leftButton));
		}

		[Fact]
		public void AHiddenMentorShowsAgainAndTheHiderClosesIt()
		{
			Build(false, null);
			Assert.False(mentor.gameObject.activeSelf);
			// The parts here are "Open", an empty one and "the door". One click goes from "Open"
			// to "the door", so the empty part gets no step of its own.
			MentorController.ShowGameMentor("Open<tc><tc>the door");
			Assert.True(mentor.gameObject.activeSelf && lockScreen.gameObject.activeSelf);
			Assert.Equal("Open", label.text);
			Assert.True(On(button));
			// The left button advances the text even while the right side is shown.
			leftButton.SendMessage("OnClick", null);
			Assert.Equal("the door", label.text);

			// The hider is switched on by hand; its click hides both the mentor and itself.
			hider.SetActive(true);
			hider.transform.SendMessage("OnClick", null);
			Assert.False(mentor.gameObject.activeSelf || hider.activeSelf);
		}

		[Fact]
		public void LeftMentorIsRememberedUntilTheRightOneIsChosen()
		{
			Build(false, null);
			MentorController.ShowLeftMentor();
			Assert.True(mentor.gameObject.activeSelf && left.activeSelf);
			Assert.False(right.activeSelf);
			MentorController.ShowInstruction("Hello");
			Assert.Equal("Hello", leftLabel.text);

			// Hiding and showing again keeps the left side until ShowRightMentor swaps to the
			// right.
			MentorController.HideGameMentor();
			Assert.False(left.activeSelf);
			MentorController.ShowGameMentor();
			Assert.True(left.activeSelf);
			MentorController.ShowRightMentor();
			Assert.True(right.activeSelf);
			Assert.False(left.activeSelf);
		}

		[Fact]
		public void FullInventoryMentorHidesOnClickAndMentorImageFollowsTheBanner()
		{
			GameObject full = new GameObject("FullInventoryMentor");
			full.AddComponent<FullInventoryMentorController>();
			full.SetActive(false);
			// Injected into Inventory's private field; ShowFullMentor activates it and its click
			// deactivates it.
			Set(Inventory.Instance, "fullInventoryMentor", full);
			Inventory.Instance.ShowFullMentor();
			Assert.True(full.activeSelf);
			full.transform.SendMessage("OnClick", null);
			Assert.False(full.activeSelf);

			GameObject banner = new GameObject("AdBanner");
			UISprite image = Make<UISprite>("MentorImage");
			// The sprite's top and bottom anchors both end up targeting the banner's transform.
			image.gameObject.AddComponent<MentorImageController>().AttachImageToAdBanner(banner);
			Assert.Same(banner.transform, image.topAnchor.target);
			Assert.Same(banner.transform, image.bottomAnchor.target);
		}
	}
}
