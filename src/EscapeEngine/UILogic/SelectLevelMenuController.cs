/*
 * Runs the level-select scene. On start it initialises the paired SelectLevelPrefabsController and
 * sets the arrow buttons. After that it turns taps into scene loads or into one-panel scroll
 * steps. Arrow taps call MovePrefabsToSide with the start index shifted by one and then run
 * CheckButtons at once. This works because the prefabs controller updates StartPrefabIndex as soon
 * as a move begins. Before opening the bonus, secret-room status or more-games scene, it stores
 * this scene under that menu's key in GameManager.Instance.lastTransition.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class SelectLevelMenuController : MonoBehaviour {
    public SelectLevelPrefabsController levelUIController = null;
    public GameObject                   leftButton = null, rightButton = null;

    // Use this for initialization.
    void Start () {
      // Called directly so the panels and StartPrefabIndex are ready before CheckButtons reads
      // them; the controller's wasInit flag turns Unity's own Start call into a no-op.
      levelUIController.Start();
      CheckButtons();
      GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "StartMenu";
    }

    void CheckButtons () {
      if (levelUIController.StartPrefabIndex == 0) {
        leftButton.SetActive(false);
      } else {
        leftButton.SetActive(true);
      }

      // The 3 matches the controller's three visible panels: with 10 levels the right arrow hides
      // once the start index reaches 7, when levels 7, 8 and 9 are shown.
      if (levelUIController.StartPrefabIndex >= PackConfigManager.Instance.GetFullLevelList().Count - 3) {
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

      Application.LoadLevel("StartMenu");
    }

    public void OnBonusMenuClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
      Application.LoadLevel("BonusMenu");
    }

    public void OnSecretRoomButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      // With the item collected, the secret room loads behind a loading alert; otherwise the
      // collection status scene opens with this menu as its return target.
      if (GameManager.Instance.IsItemCollected) {
        GameObject promtWindowObject = (GameObject) Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject)));
        promtWindowObject.AddComponent<LoadingScreenController>();
        promtWindowObject.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
        GameManager.Instance.IsSecretRoom = true;
        Application.LoadLevel("SecretRoom");
      } else {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_SecretRoom] = "SelectLevelMenu";
        Application.LoadLevel("ItemCollectionStatus");
      }
    }

    public void OnMoreGamesButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
      GameManager.Instance.lastTransition [TransitionMenuType.transition_MoreGamesAndroid] = "SelectLevelMenu";
      Application.LoadLevel("MoreGamesMenu");
    }

    public void OnLeftButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if (levelUIController != null) {
        // The row moves right to reveal the previous level, so the new start is one lower; at
        // index 0 the controller ignores the call.
        levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex - 1, false);
        CheckButtons();
      }
    }

    public void OnRightButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      if (levelUIController != null) {
        levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex + 1, true);
        CheckButtons();
      }
    }

    public void OnFacebookButtonClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");
    }
  }
}
