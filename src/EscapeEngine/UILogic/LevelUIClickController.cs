/*
 * Handles a tap on a level panel, using the item state and the CurrentLevelIndex that
 * SelectLevelPrefabsController set on it.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class LevelUIClickController : MonoBehaviour {
    private GameObject loadScreenPrefab = null;
    /// <summary>
    /// Stays -1 until the prefabs controller assigns a full-list level index.
    /// </summary>
    private int index = -1;

    public int CurrentLevelIndex {
      set { index = value; }
      get { return index; }
    }

    void OnClick () {
      GameManager.Instance.AudioManager.PlaySound("Tap the screen");

      // Locked levels send the player to the bonus menu instead of starting the level.
      if (gameObject.GetComponent<LevelUIController>().GetItemState() == UIScrollItemState.item_Lock) {
        GameManager.Instance.lastTransition [TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
        Application.LoadLevel("BonusMenu");
        return;
      }

      // Closed levels ignore the tap; any other state selects the pack and level from the full
      // index, shows a loading alert and loads the level's scene.
      if (gameObject.GetComponent<LevelUIController>().GetItemState() != UIScrollItemState.item_Close) {
        PackConfigManager packConfigManager = PackConfigManager.Instance;
        packConfigManager.SetActualPackByFullIndex(index);
        packConfigManager.SetActualIndexByFull(index);
        GameObject promtWindowObject = (GameObject) Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject)));
        promtWindowObject.AddComponent<LoadingScreenController>();
        promtWindowObject.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
        GameManager.Instance.IsSecretRoom = false;
        Application.LoadLevel(packConfigManager.GetActualLevel().LevelSceneName);
      }
    }
  }
}
