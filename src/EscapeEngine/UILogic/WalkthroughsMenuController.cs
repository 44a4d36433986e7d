/*
 * Runs the walkthrough video picker. It initialises the paired WalkthroughsPrefabsController,
 * keeps the arrow buttons in step with the scroll position and routes the other buttons. Each
 * transition goes through GameManager.Instance.GameMenuController when one exists and falls back
 * to a plain scene load otherwise. The back target is never set here; it is read from
 * lastTransition under the walkthroughs key.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class WalkthroughsMenuController : MonoBehaviour {
    public WalkthroughsPrefabsController walkUIController = null;
    public GameObject                   leftButton = null, rightButton = null;

    // Use this for initialization.
    void Start () {
      // Called directly so StartPrefabIndex is set before CheckButtons; the wasInit flag makes
      // Unity's own Start call a no-op.
      walkUIController.Start();
      CheckButtons();
    }

    void CheckButtons () {
      if (walkUIController.StartPrefabIndex == 0) {
        leftButton.SetActive(false);
      } else {
        leftButton.SetActive(true);
      }

      // A secret room adds a slot at index equal to the level count, so the right arrow hides one
      // step later: 10 levels give a limit of 8 instead of 7.
      int pushValue = PackConfigManager.Instance.GetFullLevelList().Count - 3;

      if (walkUIController.isSecretRoom)
        pushValue += 1;

      if (walkUIController.StartPrefabIndex >= pushValue) {
        rightButton.SetActive(false);
      } else {
        rightButton.SetActive(true);
      }
    }
	
	  // Update is called once per frame.
    void Update () {
  	  if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
    		OnBackButtonClick();
    	}
	  }

    public void OnBackButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if(GameManager.Instance.GameMenuController != null) {
        GameManager.Instance.GameMenuController.MakeTransition(GameManager.Instance.lastTransition [TransitionMenuType.transition_Walkthroughs]);
      } else {
        Application.LoadLevel(GameManager.Instance.lastTransition [TransitionMenuType.transition_Walkthroughs]);
      }
    }

    public void OnBonusMenuClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if(GameManager.Instance.GameMenuController != null) {
        GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
      } else {
        Application.LoadLevel("BonusMenu");
      }
    }

    public void OnMoreGamesClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if(GameManager.Instance.GameMenuController != null) {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
        GameManager.Instance.GameMenuController.MakeTransition("MoreGamesMenu");
      } else {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "WalkthroughsMenu";
        Application.LoadLevel("MoreGamesMenu");
      }
    }

    public void OnLeftButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if (walkUIController != null) {
        // Moves the row right to show the previous entry; CheckButtons can run right away because
        // the start index changes when the move begins.
        walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex - 1, false);
        CheckButtons();
      }
    }

    public void OnRightButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if (walkUIController != null) {
        walkUIController.MovePrefabsToSide(walkUIController.StartPrefabIndex + 1, true);
        CheckButtons();
      }
    }

    public void OnFacebookButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
    }
  }
}
