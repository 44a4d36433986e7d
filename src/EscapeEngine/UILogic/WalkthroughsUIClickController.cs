/*
 * Handles a tap on a walkthrough panel. Hidden opens the item collection status screen and Lock
 * opens the bonus menu. Any other state except Close stores the video index and asks GameManager
 * to check the connection, which calls back IsInternetAction or NotInternetAction. Each route goes
 * through GameMenuController when it exists and otherwise loads the scene directly, after first
 * recording the return scene in lastTransition.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class WalkthroughsUIClickController : MonoBehaviour {
    [SerializeField]
    private AlertUIController alert = null;
    private int index = -1;

    public int CurrentLevelIndex {
      set { index = value; }
      get { return index; }
    }

    void OnClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      WalkthroughsUIController scrollItemController = gameObject.GetComponent<WalkthroughsUIController>();
      // With GameMenuController present, the status and bonus screens return to
      // GameplayOptionsMenu; in the branch without it, they return to StartMenu.
      if(GameManager.Instance.GameMenuController != null) {

        if (scrollItemController.GetItemState() == UIScrollItemState.item_Hidden) {
          GameManager.Instance.lastTransition [TransitionMenuType.transition_SecretRoom] = "GameplayOptionsMenu";
          GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
          return;
        } else if (scrollItemController.GetItemState() == UIScrollItemState.item_Lock) {
          GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "GameplayOptionsMenu";
          GameManager.Instance.GameMenuController.MakeTransition("BonusMenu");
          return;
        }

        if (gameObject.GetComponent<WalkthroughsUIController>().GetItemState() != UIScrollItemState.item_Close) {
          // index comes from the prefabs controller, so for the secret slot it equals the level
          // count.
          GameManager.Instance.CurrentVideoIndex = index;
          GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
        }
      } else {

        if (scrollItemController.GetItemState() == UIScrollItemState.item_Hidden) {
          GameManager.Instance.lastTransition [TransitionMenuType.transition_SecretRoom] = "StartMenu";
          Application.LoadLevel("ItemCollectionStatus");
          return;
        } else if (scrollItemController.GetItemState() == UIScrollItemState.item_Lock) {
          GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";
          Application.LoadLevel("BonusMenu");
          return;
        }

        if (gameObject.GetComponent<WalkthroughsUIController>().GetItemState() != UIScrollItemState.item_Close) {
          GameManager.Instance.CurrentVideoIndex = index;
          GameManager.Instance.IsInternetAvailable(IsInternetAction, NotInternetAction);
        }
      }
    }

    /// <summary>
    /// Runs when the connection check succeeds; either way, the video menu returns to
    /// WalkthroughsMenu.
    /// </summary>
    void IsInternetAction () {
      if(GameManager.Instance.GameMenuController != null) {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
        GameManager.Instance.GameMenuController.MakeTransition("WatchVideoMenu");
      } else {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_WatchVideo] = "WalkthroughsMenu";
        Application.LoadLevel("WatchVideoMenu");
      }
    }

    /// <summary>
    /// On a failed check, only the serialized alert, when assigned, shows the internet error.
    /// </summary>
    void NotInternetAction () {
      Debug.Log("Start");

      if (alert != null) {
        alert.SetAlertState(UIMiniMenuState.state_InternetError);
      }
    }
  }
}
