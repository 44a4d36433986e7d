/*
 * Scrolls a row of walkthrough panels one entry at a time, with a spare panel kept off-screen.
 * When isSecretRoom is set, the row gets one extra slot at index equal to the level count that
 * stands for the secret room. Start picks the first index. MovePrefabsToSide refills the panels or
 * prepares the spare for a timed slide. Update animates the slide and swaps the spare into the row
 * when it ends. StartPrefabIndex always names the entry in the leftmost slot.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class WalkthroughsPrefabsController : MonoBehaviour {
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
    /// <summary>
    /// Public, so the menu's arrow check can widen its range by one too.
    /// </summary>
    public bool isSecretRoom                       = false;
    private float leftTime                         =    0.0f;
    private float currentStep                      =    0.0f;
    private int activePrefabsCount                 =      3;
    private bool isMoveLeft                        =  false;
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

      // The clamp counts real levels only: with 10 levels and a start of 9 it becomes 7, so the
      // secret slot is reached only by scrolling right.
      int tempValue = PackConfigManager.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex;
      if(tempValue < activePrefabsCount)
      {
        startPrefabsIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;
      }

      for (int i = 0; i < prefabLevelList.Length; i++) {
        LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
      }

      wasInit = true;
    }

    public void MovePrefabsToSide (int nextLevelIndex, bool bMoveToLeft) {
      if (isMove)
        return;

      if (bMoveToLeft) {
        // Right-edge limit is count minus activePrefabsCount, plus one with a secret room: 8 for
        // 10 levels, so the last view shows 8, 9 and the secret slot 10.
        int pushValue = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;

        if (isSecretRoom)
          pushValue += 1;

        if (startPrefabsIndex >= pushValue) {
          return;
        }

        if (!useAnimation) {
          for (int i = 0; i < prefabLevelList.Length; i++) {
            LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
          }
          startPrefabsIndex = nextLevelIndex;
          return;
        }

        // The spare gets the entry coming in on the right, two past the new start, and waits one
        // spacing right of the last panel.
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

        // Moving right, the spare takes the new start index and waits one spacing left of the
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
      levelUIObject.GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex = levelIndex;
      WalkthroughsUIController uiController = levelUIObject.GetComponent<WalkthroughsUIController>();

      // An index equal to the count is the secret slot; below it, the level's state, its
      // scene-named sprite and its localized name fill the panel.
      if (levelIndex != PackConfigManager.Instance.GetFullLevelList().Count) {
        GameLevel currentLevel = PackConfigManager.Instance.GetFullLevelList() [levelIndex];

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

        string stringWithAtlasId = currentLevel.LevelSceneName;
        uiController.SetBackgroundImage(stringWithAtlasId, true);
        uiController.SetItemCaption(Localization.Get(currentLevel.LevelName));
      } else if(isSecretRoom) {

        // The secret room shows open once the item is collected and locked before that; without
        // isSecretRoom, the slot keeps its old look and only its index changes.
        if (GameManager.Instance.IsItemCollected) {
          uiController.SetItemState(UIScrollItemState.item_Open);
        } else {
          uiController.SetItemState(UIScrollItemState.item_Lock);
        }

        string stringWithAtlasId = "SecretRoom";
        uiController.SetBackgroundImage(stringWithAtlasId, true);
        uiController.SetItemCaption(Localization.Get("secretRoom"));
      }
    }

    // Update is called once per frame.
    void Update () {
      if (!isMove)
        return;

      // Step scales with frame time so one slide covers one spacing in moveTime: a 0.02 s frame
      // moves 0.02 / 0.5 * 250 = 10 units.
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

      // The last frame may pass the target, so the end of a slide rotates the array and rewrites
      // every position exactly.
      if (leftTime <= 0.0f) {
        isMove = false;
        GameObject tempObject;
        Vector3 tempPosition;

        // Sliding left, the first panel (now off-screen) becomes the spare and the spare fills the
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

        // Slots start at minXPosition in distanceBetweenPrefabs steps, with the last at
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
