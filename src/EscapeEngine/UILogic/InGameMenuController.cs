/*
 * Switches between NGUI menu panels shown over the current game location. Awake maps menu names to
 * panels, makes "GameplayOptionsMenu" the current menu and registers itself with GameManager;
 * OnDestroy unregisters it. Opening a menu hides the LocationManager's current location and shows
 * the background. MakeTransition hides the current panel and shows the named one, and CloseMenu
 * hides both and shows the location again. The rate window sits outside the name map and has its
 * own open and close methods and callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class InGameMenuController : MonoBehaviour
    {

        [SerializeField]
        private UIPanel backgroundPanel;
        public UIPanel helpMenuPanel;
        public UIPanel gameplayOptionsMenu;
        public UIPanel bonusMenu;
        public UIPanel howToPlayMenu;
        public UIPanel walkthroughsMenu;
        public UIPanel moreGamesMenu;
        public UIPanel rateMenu;
        [SerializeField]
        private UIPanel blackRateMenu;
        [SerializeField]
        private UIPanel watchMenu;
        [SerializeField]
        private UIPanel lockNextLevelMenu;
        [SerializeField]
        private UIPanel winGameMenu;
        public UIPanel secretRoomMenu;
        public UIPanel scarabsStatus;

        /// <summary>
        /// Keys are the names passed to MakeTransition and OpenMenu; an unknown name throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, UIPanel> menuDic;
        /// <summary>
        /// Name of the panel that MakeTransition hides next; reset to "GameplayOptionsMenu" on
        /// close.
        /// </summary>
        private string currentMenu;

        /// <summary>
        /// Set by OpenRateMeWindow and invoked by CloseRateMeMenu; it is not cleared afterwards.
        /// </summary>
        private System.Action callbackAction;

        private GameManager _gameManager;
        private LocationManager locationManager;

        void Awake()
        {
            menuDic = new Dictionary<string, UIPanel>();
            menuDic.Add("HelpMenu", helpMenuPanel);
            menuDic.Add("GameplayOptionsMenu", gameplayOptionsMenu);
            menuDic.Add("BonusMenu", bonusMenu);
            menuDic.Add("HowToPlayMenu", howToPlayMenu);
            menuDic.Add("WalkthroughsMenu", walkthroughsMenu);
            menuDic.Add("MoreGamesMenu", moreGamesMenu);
            menuDic.Add("RateMenu", rateMenu);
            menuDic.Add("WatchVideoMenu", watchMenu);
            menuDic.Add("LockNextLevelMenu", lockNextLevelMenu);
            menuDic.Add("WinGameMenu", winGameMenu);
            menuDic.Add("ItemCollectionStatus", secretRoomMenu);
            menuDic.Add("ScarabsStatus", scarabsStatus);
            currentMenu = "GameplayOptionsMenu";
            _gameManager = GameManager.Instance;
            _gameManager.GameMenuController = this;
            locationManager = LocationManager.Instance;
        }

        void OnDestroy()
        {
            // For Unity objects, Equals(null) also detects one that was destroyed but is still
            // referenced.
            if (_gameManager != null && !_gameManager.Equals(null))
            {
                _gameManager.GameMenuController = null;
            }
            if (locationManager != null && !locationManager.Equals(null))
            {
                locationManager = null;
            }
            menuDic.Clear();
        }

        /// <summary>
        /// The current panel is hidden before the new one is shown, so one menu is visible at a
        /// time; passing the current name hides that panel and shows it again.
        /// </summary>
        public void MakeTransition(string newPanelMenu)
        {
            NGUITools.SetActive(menuDic[currentMenu].gameObject, false);
            NGUITools.SetActive(menuDic[newPanelMenu].gameObject, true);
            if (!backgroundPanel.gameObject.activeSelf)
            {
                NGUITools.SetActive(backgroundPanel.gameObject, true);
            }
            currentMenu = newPanelMenu;
        }

        public void OpenMenu(string startPanelMenu)
        {
            locationManager.currentLocation.gameObject.SetActive(false);
            NGUITools.SetActive(backgroundPanel.gameObject, true);
            MakeTransition(startPanelMenu);
        }

        /// <summary>
        /// The background is set after MakeTransition, which always turns it on, so passing false
        /// leaves it hidden.
        /// </summary>
        public void OpenMenu(string startPanelMenu, bool showStandardBackground)
        {
            locationManager.currentLocation.gameObject.SetActive(false);
            MakeTransition(startPanelMenu);
            NGUITools.SetActive(backgroundPanel.gameObject, showStandardBackground);
        }

        /// <summary>
        /// Resetting currentMenu means the next MakeTransition hides the default panel instead of
        /// the one just closed.
        /// </summary>
        public void CloseMenu()
        {
            NGUITools.SetActive(menuDic[currentMenu].gameObject, false);
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            currentMenu = "GameplayOptionsMenu";
            locationManager.currentLocation.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the rate window without changing currentMenu and stores the callback for
        /// CloseRateMeMenu.
        /// </summary>
        public void OpenRateMeWindow(System.Action rateMeCallbackAction)
        {
            locationManager.currentLocation.gameObject.SetActive(false);
            NGUITools.SetActive(backgroundPanel.gameObject, true);
            NGUITools.SetActive(blackRateMenu.gameObject, true);
            callbackAction = rateMeCallbackAction;
        }

        public void CloseRateMeMenu()
        {
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            NGUITools.SetActive(blackRateMenu.gameObject, false);
            locationManager.currentLocation.gameObject.SetActive(true);
            if (callbackAction != null)
            {
                callbackAction();
            }
        }

        /// <summary>
        /// Hides the scarab status panel directly and leaves currentMenu unchanged.
        /// </summary>
        public void CloseItemsMenu()
        {
            NGUITools.SetActive(scarabsStatus.gameObject, false);
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            locationManager.currentLocation.gameObject.SetActive(true);
        }
    }
}
