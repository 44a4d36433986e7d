/*
 * Sets the look of one scroll panel through its NGUI sprites and label. It also keeps the item
 * state, which click handlers read back through GetItemState.
 */
using UnityEngine;

namespace EscapeEngine.UILogic {
  public class ScrollItemUIController : MonoBehaviour {
    [SerializeField]
    private UISprite frame                         = null;
    [SerializeField]
    private UISprite caption_frame                 = null;
    [SerializeField]
    private UISprite levelImage                    = null;
    [SerializeField]
    private UILabel caption                        = null;
    [SerializeField]
    private UISprite sign                          = null;
    /// <summary>
    /// Starts as item_Close, so a panel that never received a state reacts to no level tap.
    /// </summary>
    private UIScrollItemState itemState            = UIScrollItemState.item_Close;

    public void SetItemState (UIScrollItemState currentState) {
      itemState = currentState;
      // The panel must carry a UIButton; its normal sprite is set to the caption frame sprite so
      // the idle button matches.
      UIButton currentButton = gameObject.GetComponent<UIButton>();

      switch (itemState) {
        // Complete is the only state with the done sign; Open and Close hide the sign entirely.
        case UIScrollItemState.item_Complete:
          frame.spriteName = "frame_done";
          caption_frame.spriteName = "btn_done";
          currentButton.normalSprite = "btn_done";
          caption.color = new Color(0.627451f, 0.7450981f, 0.5333334f);
          sign.spriteName = "done";
          sign.enabled = true;
          break;
        case UIScrollItemState.item_Open:
          frame.spriteName = "frame_dark";
          caption_frame.spriteName = "btn_base";
          currentButton.normalSprite = "btn_base";
          caption.color = new Color(0.7843137f, 0.6470588f, 0.4117647f);
          sign.enabled = false;
          break;
        case UIScrollItemState.item_Close:
          frame.spriteName = "frame_base";
          caption_frame.spriteName = "btn_dark";
          currentButton.normalSprite = "btn_dark";
          caption.color = new Color(0.4509804f, 0.4901961f, 0.509804f);
          sign.enabled = false;
          break;
        // Lock and Hidden look identical, both showing the lock sign; only the stored itemState
        // tells them apart, and the walkthrough click handler sends each to a different screen.
        case UIScrollItemState.item_Lock:
          frame.spriteName = "frame_base";
          caption_frame.spriteName = "btn_dark";
          currentButton.normalSprite = "btn_dark";
          caption.color = new Color(0.4509804f, 0.4901961f, 0.509804f);
          sign.spriteName = "lock";
          sign.enabled = true;
          break;
        case UIScrollItemState.item_Hidden:
          frame.spriteName = "frame_base";
          caption_frame.spriteName = "btn_dark";
          currentButton.normalSprite = "btn_dark";
          caption.color = new Color(0.4509804f, 0.4901961f, 0.509804f);
          sign.spriteName = "lock";
          sign.enabled = true;
          break;          
      }
    }

    public UIScrollItemState GetItemState () {
      return itemState;
    }

    public void SetItemCaption (string strCaption) {
      caption.text = strCaption;
    }

    public void SetBackgroundImage (string imgAtlasName, bool bSizeAsInPrefab) {
      // The widget size is read before the sprite changes and written back when bSizeAsInPrefab is
      // true, so each image keeps the panel's own dimensions.
      int width = levelImage.width, height = levelImage.height;
      levelImage.spriteName = imgAtlasName;

      if(bSizeAsInPrefab)
      {
        levelImage.width = width;
        levelImage.height = height;
      }
    }
  }
}
