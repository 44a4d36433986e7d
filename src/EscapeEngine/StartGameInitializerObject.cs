/*
 * On Awake, fetches the PackConfigManager and GameManager singletons so they exist, then
 * configures video ads through the game manager's helper.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class StartGameInitializerObject : MonoBehaviour
    {
        GameManager _gameManager;

        PackConfigManager _packConfigManager;

        void Awake()
        {
            _packConfigManager = PackConfigManager.Instance;
            _gameManager = GameManager.Instance;
            _gameManager.videoAdHelper.InitVideoAd();
        }

    }
} // namespace EscapeEngine
