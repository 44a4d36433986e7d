/*
 * Static entry points for loading a game pack. Each call instantiates a new copy of the
 * DownloadPack prefab from Resources and passes its arguments to that copy's
 * DownloadPackComponent, which loads the pack and reports back through the callback. The three
 * methods differ only in which component method they call.
 */
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;

class DownloadPack
{
    public static void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName,
        DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
    {
        // Requires the prefab to exist at this Resources path with a DownloadPackComponent
        // attached; otherwise go or the component lookup below is null.
        var go = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof (GameObject))) as GameObject;
        go.GetComponent<DownloadPackComponent>()
            .LoadSceneAtPackFromGame(gamePack, sceneName, callback, alertUIController);
    }

    public static void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName,
        DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
    {
        var go = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof (GameObject))) as GameObject;
        go.GetComponent<DownloadPackComponent>()
            .LoadSceneAtPackFromSelectMenu(gamePack, sceneName, callback, alertUIController);
    }

    public static void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackComponent.DownloadPackDoneDelegate callback,
        AlertUIController alertUIController = null)
    {
        var go = Object.Instantiate(Resources.Load("Prefabs/DownloadPack", typeof (GameObject))) as GameObject;
        go.GetComponent<DownloadPackComponent>().LoadPackFromBonusMenu(gamePack, callback, alertUIController);
    }
}
