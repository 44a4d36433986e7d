/*
 * On Awake, fetches the level singletons so they exist and rebuilds the inventory's item list.
 * Creating LocationManager also switches to the root location, and Reinit must run before any item
 * is added or removed.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class StartLevelInitializerObject : MonoBehaviour
    {
        GameManager _gameManager;
        PackConfigManager _packConfigManager;
        LocationManager _locationManager;
        Inventory _inventory;

        void Awake()
        {
            _packConfigManager = PackConfigManager.Instance;
            _gameManager = GameManager.Instance;
            _locationManager = LocationManager.Instance;
            _inventory = Inventory.Instance;
            _inventory.Reinit();
        }
    }
} // namespace EscapeEngine
