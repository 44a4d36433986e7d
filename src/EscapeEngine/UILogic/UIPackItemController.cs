/*
 * Drives one pack tile. SetItemState records whether the pack is open and complete, and picks
 * matching ribbon, cross and circle-mask visuals. A tap on an open pack stores its index as the
 * actual pack and loads level selection. Awake shows every tile as closed until the caller sets
 * its real state.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class UIPackItemController : MonoBehaviour {
		private int packIndex;
		public UISprite ribbonSprite;
		public UILabel packNameLabel;
		public UISprite ribbonCloseCrossSprite;
		public UISprite circleMaskSprite;
		public UISprite gameImageSprite;
		private bool isOpen;
		private bool isComplete;
		
		public int PackIndex
		{
			get
			{
				return packIndex;
			}
			set
			{
				packIndex = value;
			}
		}
		
		private string txtOpenRibbonSpriteName = "ribbon_open";
		private string txtCloseRibbonSpriteName = "ribbon_close";
		private string txtCircleMaskCompleteSpriteName = "circle_mask_complete";
		private string txtCircleMaskOpenSpriteName = "circle_mask_open";
		
		// Use this for initialization
		void Awake () {
			SetItemState(false, false);
		}
		
		public void OnClick(){
			// The open check asks PackConfigManager rather than the cached isOpen flag, so the tap
			// follows the current pack config even if the tile visuals are stale.
			if(!PackConfigManager.Instance.GetPackByIndex(packIndex).IsPackOpen){
				return;
			}
			PackConfigManager.Instance.ActualPackIndex = packIndex;
			Application.LoadLevel("SelectLevelMenu");
 		}
		
		public string PackName{
			get{
				return packNameLabel.text;
			}
			set{
				packNameLabel.text = value;
			}
		}
		
		public void SetItemState (bool bIsOpen, bool bIsComplete)
		{
			isOpen = bIsOpen;
			isComplete = bIsComplete;
			if (isOpen)
			{
				ribbonSprite.spriteName = txtOpenRibbonSpriteName;
				ribbonCloseCrossSprite.enabled = false;
				if (isComplete)
				{
					circleMaskSprite.spriteName = txtCircleMaskCompleteSpriteName;
					// Mask alpha marks progress: 1 when complete, 0.4 when open but incomplete,
					// 0.1 when closed.
					circleMaskSprite.alpha = 1;
				}
				else
				{
					circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
					circleMaskSprite.alpha = 0.4f;
				}
			}
			else
			{
				ribbonSprite.spriteName = txtCloseRibbonSpriteName;
				ribbonCloseCrossSprite.enabled = true;
				circleMaskSprite.spriteName = txtCircleMaskOpenSpriteName;
				circleMaskSprite.alpha = 0.1f;
			}
		}
		
		public bool IsPackOpen ()
		{
			return isOpen;
		}
		
		public bool IsPackComplete ()
		{
			return isComplete;
		}
	}
}
