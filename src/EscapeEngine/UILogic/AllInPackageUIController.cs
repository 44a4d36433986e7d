/*
 * Shows the all-in package offer in one of two looks. Locked uses the dark frame, hides the sign
 * and shows the bonus_all_in caption. Purchased uses the done frame, shows the sign and shows the
 * purchased caption.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class AllInPackageUIController : MonoBehaviour
    {
        [SerializeField]
        private UISprite frame;
        [SerializeField]
        private UISprite sign;
        [SerializeField]
        private UILabel caption;

        public void SetAllInPackageState(UIPackageInState newState)
        {
            switch (newState) {
            case UIPackageInState.packageIn_Lock:
                caption.text = Localization.Get ("bonus_all_in");
                frame.spriteName = "frame_dark";
                sign.enabled = false;
                break;
            case UIPackageInState.packageIn_Purchased:
                caption.text = Localization.Get ("purchased");
                frame.spriteName = "frame_done";
                sign.enabled = true;
                break;
            }
        }
    }
}
