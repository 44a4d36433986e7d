/*
 * Holds a UIItemTypes value and two flags describing a UI object.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class UIItemType : MonoBehaviour {
	
		public UIItemTypes type;
		
		public bool isScenePanel;
		public bool isPrefabItem;
	}
}
