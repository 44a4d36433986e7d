/*
 * Records the bonus menu as the secret room's return target. It then loads the secret room behind
 * a loading alert if items are collected, or otherwise the item collection status screen.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class SecretRoomUIClickController : MonoBehaviour {
		public BonusMenuController bonusMenu;
		
		void OnClick()
		{
			EscapeEngine.GameManager.Instance.AudioManager.PlaySound("Tap the screen");
			EscapeEngine.GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "BonusMenu";
			if (EscapeEngine.GameManager.Instance.IsItemCollected)
			{
				GameObject alertObject = Instantiate(Resources.Load(EscapeEngine.GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
				alertObject.AddComponent<LoadingScreenController>();
				alertObject.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
				EscapeEngine.GameManager.Instance.IsSecretRoom = true;
				Application.LoadLevel("SecretRoom");
			}
			else
			{
				// Uses the menu controller's transition when one is set, and otherwise loads the
				// scene directly.
				if (EscapeEngine.GameManager.Instance.GameMenuController != null) {
				    EscapeEngine.GameManager.Instance.GameMenuController.MakeTransition("ItemCollectionStatus");
				}else{
					Application.LoadLevel("ItemCollectionStatus");
				}
			}
		}
	}
}
