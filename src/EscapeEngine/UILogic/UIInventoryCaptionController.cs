/*
 * Sets this object's label once at start. In a secret room it shows the localized secret-room
 * text. When no pack or level is active, meaning either index is below zero, it shows the literal
 * Inventory. Otherwise it shows the localized name of the current level.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIInventoryCaptionController : MonoBehaviour
    {
        public UIInventoryCaptionController ()
        {
        }

        void Start ()
        {
            if (GameManager.Instance.IsSecretRoom) {
                gameObject.GetComponent<UILabel> ().text = Localization.Get ("secretRoom");
            } else if (PackConfigManager.Instance.ActualPackIndex < 0 || PackConfigManager.Instance.ActualLevelIndex < 0) {
                gameObject.GetComponent<UILabel> ().text = "Inventory";
                Debug.Log ("Inventory");
            } else {
                gameObject.GetComponent<UILabel> ().text = Localization.Get (PackConfigManager.Instance.GetActualLevel ().LevelName);                
            }
        }
    }
}
