/*
 * Displays one pack button in one of five states: locked, purchased, or one of three download
 * states. Start maps purchaseType Pack1 to Pack3 onto pack indices 1 to 3 and picks locked or
 * purchased from the pack config. Other purchase types get no initial state. SetPackState records
 * the state for GetPackState and restyles the frame, title, button sprite, caption and sign,
 * leaving download visuals to the download status controller.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class PackUIController : MonoBehaviour
    {
        [SerializeField]
        private UISprite frame;
        [SerializeField]
        private UISprite frame_title;
        [SerializeField]
        private UISprite sign;
        [SerializeField]
        public UISprite packImage;

        [SerializeField]
        public UILabel caption;
        [SerializeField]
        public UISprite texture;
        [SerializeField]
        private DownloadStatusUIController downloadController;
        /// <summary>
        /// Set in the inspector, this decides which pack index and which locked caption key the
        /// button uses.
        /// </summary>
        public PurchaseIDType purchaseType;
        private UIPackState packState;

        void Start ()
        {
            // Zero means no pack, and in that case no state is set here.
            int packIndex = 0;
            switch (purchaseType) {
            case PurchaseIDType.Pack1:
                packIndex = 1;
                break;
            case PurchaseIDType.Pack2:
                packIndex = 2;
                break;
            case PurchaseIDType.Pack3:
                packIndex = 3;
                break;
            default:
                break;
            }

            if (packIndex != 0) {				
                Debug.Log (string.Format ("PackUIController: {0} IsPackOpen: {1}", purchaseType.ToString (), PackConfigManager.Instance.GetPackByIndex (packIndex).IsPackOpen.ToString ()));
                if (PackConfigManager.Instance.GetPackByIndex (packIndex).IsPackOpen) {					
                    SetPackState (UIPackState.pack_Purchased);
                } else {
                    SetPackState (UIPackState.pack_Lock);
                }
            }
        }
		
        public void SetPackState (UIPackState newState)
        {
            packState = newState;
            Debug.Log (string.Format ("PackUIController SetPackState {0}:{1}", newState, purchaseType));
            Vector3 capPos = caption.transform.localPosition;
            // A UIButton is expected on the same object; the locked and purchased states swap its
            // normal sprite along with the frame title.
            UIButton button = gameObject.GetComponent<UIButton> ();
			
            switch (newState) {
            case UIPackState.pack_Lock:
                // The locked caption depends on the pack; for any other purchase type the caption
                // keeps its previous text.
                switch (purchaseType) {
                case PurchaseIDType.Pack1:
                    caption.text = Localization.Get ("bonus_pack_1");
                    break;
                case PurchaseIDType.Pack2:
                    caption.text = Localization.Get ("bonus_pack_2");
                    break;
                case PurchaseIDType.Pack3:
                    caption.text = Localization.Get ("bonus_pack_3");
                    break;
                default:
                    break;
                }
				
                // The caption is re-enabled because the download states hide it.
                caption.enabled = true;
                downloadController.SetUIState (DownloadStatusUIController.DownloadStatus.state_Default);
                frame.spriteName = "frame_dark";
                frame_title.spriteName = "btn_base";
                button.normalSprite = "btn_base";
                frame_title.color = Color.white;
                caption.color = new Color (200 / 255f, 165 / 255f, 105 / 255f);
                sign.enabled = false;
                break;
            case UIPackState.pack_Purchased:
                caption.text = Localization.Get ("purchased");
                caption.enabled = true;
                downloadController.SetUIState (DownloadStatusUIController.DownloadStatus.state_Default);
                frame.spriteName = "frame_done";
                frame_title.spriteName = "btn_done";
                button.normalSprite = "btn_done";
                frame_title.color = new Color (196 / 255f, 242 / 255f, 206 / 255f);
                caption.color = new Color (160 / 255f, 190 / 255f, 136 / 255f);
                sign.enabled = true;
                break;
            // The download states only hide the caption and sign and switch the download
            // controller; the frame and button sprites keep whatever the last locked or purchased
            // state set.
            case UIPackState.pack_Downloading:
                caption.enabled = false;
                sign.enabled = false;
                downloadController.SetUIState (DownloadStatusUIController.DownloadStatus.state_Download);
                break;
            case UIPackState.pack_PauseDownloading:
                caption.enabled = false;
                sign.enabled = false;
                downloadController.SetUIState (DownloadStatusUIController.DownloadStatus.state_Pause);
                break;
            case UIPackState.pack_FailDownloading:
                caption.enabled = false;
                sign.enabled = false;
                downloadController.SetUIState (DownloadStatusUIController.DownloadStatus.state_Retry);
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// The value is passed unchanged to the download status controller.
        /// </summary>
        public void SetDownloadingProgress (int value)
        {
            downloadController.SetDownloadingValueStatus (value);
        }
		
        public UIPackState GetPackState ()
        {
            return packState;
        }

        public void SetCaption (string strCaption)
        {
            caption.text = strCaption;
        }

        /// <summary>
        /// Changing to a sprite with a different native size can resize the widget. When
        /// bSizeAsInPrefab is true, the width and height from before the change are put back.
        /// </summary>
        private void SetBackgroundImage (string imgAtlasName, bool bSizeAsInPrefab)
        {
            // костыль, потому что при простановке спрайта в атлас с разными размерами
            // у спрайтов с разным размером сбиваются полигоны, Unity может, но в редакторе... ТТ
            int width = packImage.width;
            int height = packImage.height;
            packImage.spriteName = imgAtlasName;
            if (bSizeAsInPrefab) {
                packImage.width = width;
                packImage.height = height;
            }
        }
    }
}
