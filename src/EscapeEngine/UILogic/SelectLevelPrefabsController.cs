/*
 * Keeps the panels in prefabLevelList filled from PackConfigManager's full level list and scrolls
 * them one level at a time, with one spare panel kept off-screen. Start picks the first shown
 * index. MovePrefabsToSide either refills every panel at once or, with useAnimation, loads the
 * spare, parks it beside the row and starts a timed slide. Update then moves all panels each frame
 * until the slide ends, swaps the spare into the row and snaps positions. StartPrefabIndex always
 * names the level in the leftmost slot.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class SelectLevelPrefabsController : MonoBehaviour {
    [SerializeField]
    private GameObject[] prefabLevelList           = null;
    [SerializeField]
    private GameObject additionalLevelPrefab       = null;
    [SerializeField]
    private float minXPosition                     = -250.0f;
    [SerializeField]
    private float maxXPosition                     =  250.0f;
    [SerializeField]
    private float distanceBetweenPrefabs           =  250.0f;
    [SerializeField]
    private float moveTime                         =    0.5f;
    [SerializeField]
    private bool useAnimation                      = false;
    private float leftTime                         =    0.0f;
    private float currentStep                      =    0.0f;
    /// <summary>
    /// Number of panels in view; Start and the right-edge check keep the start index at most the
    /// level count minus this.
    /// </summary>
    private int activePrefabsCount                 =      3;
    private bool isMoveLeft                        =  false;
    /// <summary>
    /// Set while a slide runs; MovePrefabsToSide returns at once until Update clears it, so a tap
    /// mid-slide does nothing.
    /// </summary>
    private bool isMove                            =  false;
    /// <summary>
    /// Lets Start run once, since both the menu controller and Unity call it.
    /// </summary>
    private bool wasInit                           =  false;
    private int levelsCount                        =      0;
    private int startPrefabsIndex                  =      0;

    public int StartPrefabIndex {
      get { return startPrefabsIndex; }
    }

    public void Start () {
      if (wasInit)
        return;

      startPrefabsIndex = PackConfigManager.Instance.GetLastCompletedFullLevelIndex();

      // A forcedUIStartLevelIndex other than -1 overrides the last completed level and is reset to
      // -1 below, so it applies to one opening only.
      if (GameManager.Instance.forcedUIStartLevelIndex != -1) {
        startPrefabsIndex = GameManager.Instance.forcedUIStartLevelIndex;
      }

      // Clamp so a full row fits: with 10 levels and a start of 8, tempValue is 1, so the start
      // becomes 7 and the panels show 7, 8 and 9.
      int tempValue = PackConfigManager.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex;
      if(tempValue < activePrefabsCount)
      {
        startPrefabsIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;
      }

      for (int i = 0; i < prefabLevelList.Length; i++) {
        LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
      }

      GameManager.Instance.forcedUIStartLevelIndex = -1;

      wasInit = true;
    }

    public void MovePrefabsToSide (int nextLevelIndex, bool bMoveToLeft) {
      if (isMove)
        return;

      if (bMoveToLeft) {
        if (startPrefabsIndex >= PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount)
          return;

        if (!useAnimation) {
          for (int i = 0; i < prefabLevelList.Length; i++) {
            LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
          }
          startPrefabsIndex = nextLevelIndex;
          return;
        }

        // The spare gets the level entering on the right (new start plus 2) and waits one spacing
        // right of the last panel before the row slides left.
        LoadLevelInformation(additionalLevelPrefab, nextLevelIndex + 2);
        startPrefabsIndex = nextLevelIndex;
        additionalLevelPrefab.transform.localPosition = prefabLevelList[prefabLevelList.Length - 1].transform.localPosition + Vector3.right * distanceBetweenPrefabs;
      }

      if(!bMoveToLeft) {
        if (startPrefabsIndex == 0)
          return;

        if (!useAnimation) {
          for (int i = 0; i < prefabLevelList.Length; i++) {
            LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
          }
          startPrefabsIndex = nextLevelIndex;
          return;
        }

        // Moving right, the spare takes the new start level and waits one spacing left of the
        // first panel.
        LoadLevelInformation(additionalLevelPrefab, nextLevelIndex);
        startPrefabsIndex = nextLevelIndex;
        additionalLevelPrefab.transform.localPosition = prefabLevelList[0].transform.localPosition + Vector3.left * distanceBetweenPrefabs;
      }

      leftTime = moveTime;
      isMoveLeft = bMoveToLeft;
      isMove = true;
    }

    private void LoadLevelInformation (GameObject levelUIObject, int levelIndex) {
      levelUIObject.GetComponent<LevelUIClickController>().CurrentLevelIndex = levelIndex;
      LevelUIController uiController = levelUIObject.GetComponent<LevelUIController>();
      // levelIndex must be a valid position in the full level list.
      GameLevel currentLevel = PackConfigManager.Instance.GetFullLevelList() [levelIndex];

      // Each LevelState maps to the matching item state; a state outside these cases leaves the
      // panel's previous look.
      switch (currentLevel.CurrentLevelState) {
        case LevelState.Level_Lock:
          uiController.SetItemState(UIScrollItemState.item_Lock);
          break;
        case LevelState.Level_Close:
          uiController.SetItemState(UIScrollItemState.item_Close);
          break;
        case LevelState.Level_Open:
          uiController.SetItemState(UIScrollItemState.item_Open);
          break;
        case LevelState.Level_Complete:
          uiController.SetItemState(UIScrollItemState.item_Complete);
          break;
        case LevelState.Level_Hidden:
          uiController.SetItemState(UIScrollItemState.item_Hidden);
          break;
      }

      // The level's scene name doubles as the sprite name in the panel atlas.
      string stringWithAtlasId = currentLevel.LevelSceneName;
      uiController.SetBackgroundImage(stringWithAtlasId, true);
      uiController.SetItemCaption(Localization.Get(currentLevel.LevelName));
    }

    // Update is called once per frame.
    void Update () {
      if (!isMove)
        return;

      // Step scales with frame time so one slide covers one spacing in moveTime: at 0.05 s a
      // frame, 0.05 / 0.5 * 250 = 25 units.
      currentStep = Time.deltaTime / moveTime * distanceBetweenPrefabs;
      leftTime -= Time.deltaTime;

      for (int i = 0; i < prefabLevelList.Length; i++) {
        if (isMoveLeft) {
          prefabLevelList[i].transform.localPosition += Vector3.left * currentStep;
        } else {
          prefabLevelList[i].transform.localPosition += Vector3.right * currentStep;
        }
      }

      if (isMoveLeft) {
        additionalLevelPrefab.transform.localPosition += Vector3.left * currentStep;
      } else {
        additionalLevelPrefab.transform.localPosition += Vector3.right * currentStep;
      }

      // The last frame can carry panels past their slots, so at the end the array is rotated and
      // every position is rewritten exactly.
      if (leftTime <= 0.0f) {
        isMove = false;
        GameObject tempObject;
        Vector3 tempPosition;

        // Sliding left, the first panel (now off-screen) becomes the spare and the spare takes the
        // last slot; sliding right mirrors this.
        if (isMoveLeft) {
          tempObject = prefabLevelList[0];
          for (int i = 0; i < prefabLevelList.Length - 1; i++) {
            prefabLevelList[i] = prefabLevelList[i + 1];
          }
          prefabLevelList[prefabLevelList.Length - 1] = additionalLevelPrefab;
          additionalLevelPrefab = tempObject;
        } else {
          tempObject = prefabLevelList[prefabLevelList.Length - 1];
          for (int i = prefabLevelList.Length - 1; i > 0; i--) {
            prefabLevelList[i] = prefabLevelList[i - 1];
          }
          prefabLevelList[0] = additionalLevelPrefab;
          additionalLevelPrefab = tempObject;
        }

        // Slots run from minXPosition in distanceBetweenPrefabs steps and the last sits at
        // maxXPosition: with the defaults and three panels, -250, 0 and 250.
        tempPosition = prefabLevelList[0].transform.localPosition;
        tempPosition.x = minXPosition;

        for (int i = 0; i < prefabLevelList.Length - 1; i++) {
          prefabLevelList[i].transform.localPosition = tempPosition;
          tempPosition.x += distanceBetweenPrefabs;
        }

        tempPosition.x = maxXPosition;
        prefabLevelList[prefabLevelList.Length - 1].transform.localPosition = tempPosition;
      }
    }
  }
}
