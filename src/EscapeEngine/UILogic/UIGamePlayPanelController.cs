/*
 * Handles the gameplay panel buttons. Each one plays the tap sound and opens a menu through the
 * game menu controller, and most fall back to loading a scene with that name when no controller
 * exists.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIGamePlayPanelController : MonoBehaviour
    {

        public UIGamePlayPanelController ()
        {
        }

        public void OnHintButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");

            if (GameManager.Instance.GameMenuController != null) {
                GameManager.Instance.GameMenuController.OpenMenu ("HelpMenu");
            } else {
                Application.LoadLevel ("HelpMenu");
            }

        }

        public void OnSettingsButtonClick ()
        {
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");
            if (GameManager.Instance.GameMenuController != null) {
                GameManager.Instance.GameMenuController.OpenMenu ("GameplayOptionsMenu");
            } else {
                Application.LoadLevel ("GameplayOptionsMenu");
            }
        }

        public void OnItemButtonClick ()
        {
            // This button has no scene fallback, so without a menu controller it only plays the
            // sound.
            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");
            if (GameManager.Instance.GameMenuController != null) {
                GameManager.Instance.GameMenuController.OpenMenu ("ScarabsStatus");
            }
        }

        public void OnMoreGamesButtonClick ()
        {

            Debug.Log ("MORE GAMES");

            GameManager.Instance.AudioManager.PlaySound ("Tap the screen");
            if (GameManager.Instance.GameMenuController != null) {
                // The return target is set only when a menu controller exists; the scene-loading
                // path leaves lastTransition unchanged.
                GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "[Exit scene]";
                GameManager.Instance.GameMenuController.OpenMenu ("MoreGamesMenu");
            } else {
                Application.LoadLevel ("MoreGamesMenu");
            }
        }

    }
}
