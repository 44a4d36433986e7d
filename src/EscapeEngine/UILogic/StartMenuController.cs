/*
 * Runs the title scene. On start it clears the current pack and level, puts GameManager in the
 * main menu state and makes the bonus menu return here. After that it maps each button to a scene
 * load.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class StartMenuController : MonoBehaviour {
    void Start () {
      PackConfigManager.Instance.ActualPackIndex = -1;
      PackConfigManager.Instance.ActualLevelIndex = -1;
      GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.MainMenu);
      GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";
    }
	
    void Update () {
	    // On Android the back key quits the app from this screen.
	    if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
        Application.Quit();
      }
    }

    public void OnPlayButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      // Walks packs from last to first so the highest-numbered open pack becomes current; if none
      // is open, the index stays at the -1 set in Start.
      for (int i = PackConfigManager.Instance.GetPacksCount() - 1; i >= 0; i--) {
        if (PackConfigManager.Instance.GetPackByIndex(i).IsPackOpen) {
          PackConfigManager.Instance.ActualPackIndex = i;
          break;
        }
      }

      Application.LoadLevel("SelectLevelMenu");
    }

    public void OnBonusButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";
      Application.LoadLevel("BonusMenu");
    }

    public void OnMoreGamesButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
      Application.LoadLevel("MoreGamesMenu");
    }

    public void OnOptionsButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      Application.LoadLevel("OptionsMenu");
    }
  }
}
