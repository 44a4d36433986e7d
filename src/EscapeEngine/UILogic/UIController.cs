/*
 * Sets the UIRoot's manual height in Awake from the screen's height-to-width ratio, so the UI is
 * laid out against one of two reference heights, 1024 or 1136.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class UIController : MonoBehaviour {
		[SerializeField] private UIAtlas[] refAtlases;
		private static class DeviceScreeAspectRatio {
			public const float _4x3 		= 4f/3f; 
			public const float _16x10 	= 16f/10f; 
			public const float _16x9 	= 16f/9f; 
			public const float _15x9 	= 15f/9f; 
		}
		private enum DeviceScreeHeight{
			iPhone4 = 960,
			iPhone5 = 1136,
			iPad2 = 1024,
			iPadRetina = 2048
		}
		private enum UIScreenHeight
		{
			Default = (int)DeviceScreeHeight.iPad2,
			iPhone5 = (int)DeviceScreeHeight.iPhone5
		}
		
		void Awake () {
			UIRoot root = GetComponent<UIRoot>();
			root.manualHeight = (int)AspectRatio;
		}

		UIScreenHeight AspectRatio {
	    	get {
			// Each band is ±5% of a target ratio. 4:3 (about 1.267 to 1.4) yields 1024, while
			// 16:10 (1.52 to 1.68) and 16:9 (about 1.689 to 1.867) yield 1136; any other ratio
			// also gets 1024. Example: 1136 high by 640 wide gives 1.775, so 1136.
			float tolerance = 0.05f;
	    	float screenRatio = (float)Screen.height / (float)Screen.width;
	    	if (screenRatio < DeviceScreeAspectRatio._4x3 + DeviceScreeAspectRatio._4x3 * tolerance  &&  
				screenRatio > DeviceScreeAspectRatio._4x3 - DeviceScreeAspectRatio._4x3 * tolerance) {
				return UIScreenHeight.Default;
			}
			else if (screenRatio < DeviceScreeAspectRatio._16x10 + DeviceScreeAspectRatio._16x10 * tolerance  &&  
					screenRatio > DeviceScreeAspectRatio._16x10 - DeviceScreeAspectRatio._16x10 * tolerance) {
				return UIScreenHeight.iPhone5;
			}
			else if (screenRatio < DeviceScreeAspectRatio._16x9 + DeviceScreeAspectRatio._16x9 * tolerance  &&  
					screenRatio > DeviceScreeAspectRatio._16x9 - DeviceScreeAspectRatio._16x9 * tolerance) {
				return UIScreenHeight.iPhone5;
			}
			return UIScreenHeight.Default;
			}
		}
	}
}
