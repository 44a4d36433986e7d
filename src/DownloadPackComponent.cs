using System;
using System.Collections;
using System.Collections.Generic;

using EscapeEngine;
using EscapeEngine.UILogic;

using UnityEngine;

class DownloadPackComponent : MonoBehaviour
{
    #region Data

    private WWW _download;

    [SerializeField] private GameObject _uiContainer;
    [SerializeField] private UILabel _caption;
    [SerializeField] private UILabel _packCaption;
    [SerializeField] private UILabel _text;

    /// <summary>
    /// Holds the pack names whose bundle assets were already loaded in this process. Because the
    /// set is static, it outlives each component, so a repeated request for the same pack skips
    /// reading the bundle.
    /// </summary>
    private static HashSet<string> _loadedGamePack = new HashSet<string>();

    private LoadSceneAtPackFrom _loadSceneAtPackFrom;
    private DownloadPackDoneDelegate _downloadPackDone;

    private AlertUIController _alertUIController;

    #endregion

    #region Public methods

    public enum LoadSceneAtPackFrom
    {
        Game,
        SelectMenu,
        BonusMenu
    }

    public void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback,
        AlertUIController alertUIController)
    {
        _alertUIController = alertUIController;
        _downloadPackDone = callback;
        _loadSceneAtPackFrom = LoadSceneAtPackFrom.Game;
        StartCoroutine(loadPack(gamePack.PackName, sceneName));
    }

    public void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName,
        DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        _alertUIController = alertUIController;
        _downloadPackDone = callback;
        _loadSceneAtPackFrom = LoadSceneAtPackFrom.SelectMenu;
        StartCoroutine(loadPack(gamePack.PackName, sceneName));
    }

    public void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
    {
        _alertUIController = alertUIController;
        _downloadPackDone = callback;
        _loadSceneAtPackFrom = LoadSceneAtPackFrom.BonusMenu;
        StartCoroutine(loadPack(gamePack.PackName, null));
    }

    #endregion

    #region Private methods

    private IEnumerator loadPack(string pack, string sceneName)
    {
        _packCaption.text = Localization.Get(pack);
        _caption.text = Localization.Get("download");

        AppSettings cfg = (AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings));
        string url = string.Format("file://{0}/Packs/{1}.unity3d", Application.persistentDataPath, pack);

        _download = new WWW(url);
        // Suspends the coroutine until the request finishes; error is null when the read
        // succeeded.
        yield return _download;

        // A failed read counts as an error only for a pack not yet loaded. If the pack is already
        // in _loadedGamePack, the success branch runs and uses the assets loaded earlier.
        if (_download.error != null && !_loadedGamePack.Contains(pack))
        {
            _uiContainer.SetActive(false);

            if (_alertUIController == null)
            {
                // With no caller-supplied controller, a fresh alert prefab is created. Its panel
                // depth is raised by one so it draws above panels at the prefab's original depth.
                GameObject loadScreenPrefab =
                    Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof (GameObject))) as GameObject;
                loadScreenPrefab.AddComponent<LoadingScreenController>();

                loadScreenPrefab.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_DownloadPackError);
                loadScreenPrefab.GetComponent<UIPanel>().depth++;
            }
            else
            {
                _alertUIController.SetAlertState(UIMiniMenuState.state_DownloadPackError);
            }

            Debug.LogError(_download.error);

            // On this path no scene is loaded; the callback receives the WWW error text.
            if (_downloadPackDone != null)
                _downloadPackDone(this, pack, _loadSceneAtPackFrom, _download.error);
        }
        else
        {
            _uiContainer.SetActive(false);

            if (!_loadedGamePack.Contains(pack))
            {
                AssetBundle bundle = _download.assetBundle;

                bundle.LoadAllAssets();

                _loadedGamePack.Add(pack);
            }

            // SelectMenu and Game load sceneName after the callback, while BonusMenu only calls
            // back with a null error, since its entry point passes no scene.
            switch (_loadSceneAtPackFrom)
            {
                case LoadSceneAtPackFrom.SelectMenu:
                    loadSceneAtPackFromSelectMenu(pack, sceneName);
                    break;
                case LoadSceneAtPackFrom.Game:
                    loadSceneAtPackFromGameMenu(pack, sceneName);
                    break;
                case LoadSceneAtPackFrom.BonusMenu:
                    if (_downloadPackDone != null)
                        _downloadPackDone(this, pack, _loadSceneAtPackFrom, null);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the game to the first level of the next pack by resetting the level index to 0 and
    /// advancing the pack index by one before the callback and scene load.
    /// </summary>
    private void loadSceneAtPackFromGameMenu(String pack, string sceneName)
    {
        var packConfig = PackConfigManager.Instance;

        packConfig.ActualLevelIndex = 0;
        packConfig.ActualPackIndex = packConfig.ActualPackIndex + 1;

        if (_downloadPackDone != null)
            _downloadPackDone(this, pack, _loadSceneAtPackFrom, null);

        Application.LoadLevel(sceneName);
    }

    private void loadSceneAtPackFromSelectMenu(String pack, string sceneName)
    {
        if (_downloadPackDone != null)
            _downloadPackDone(this, pack, _loadSceneAtPackFrom, null);

        Application.LoadLevel(sceneName);
    }

    #endregion

    #region Delegates

    /// <summary>
    /// error is null on success and holds the WWW error text on failure.
    /// </summary>
    public delegate void DownloadPackDoneDelegate(DownloadPackComponent sender, string packName,
                                                LoadSceneAtPackFrom source, String error);

    #endregion
}
