/*
 * Runs the end-of-game screen. OnEnable picks the mentor text from whether the secret room was
 * played and whether items were collected. The proceed button, or Escape on Android, goes to the
 * more-games menu after the secret room. Otherwise it goes to the secret room if items are
 * collected, or to the item collection status screen.
 */
using UnityEngine;

namespace EscapeEngine.UILogic{
	public class WinGameMenuController : MonoBehaviour {
		[SerializeField] public UILabel mentorText;
		
		GameManager manager;
		
		void Awake () {
			if ( (manager == null) || (manager.Equals(null)) )
			{
				manager = GameManager.Instance;
			}
		}
		
		void OnDestroy()
		{
			if ( (manager != null) || (!manager.Equals(null)) )
			{
				manager = null;
			}
		}
		
		void Update () {
			if ( Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) )
		    {
				OnProceedButtonClick();
		    }
		}
		
		void OnEnable () {
			// manager is set in Awake, which Unity runs before OnEnable on the same object, so it
			// is available here.
			if (manager.IsSecretRoom)
			{
				mentorText.text = Localization.Get("mentor_win_game_text");
			}
			else
			{
				if (manager.IsItemCollected)
				{
					mentorText.text = Localization.Get("mentor_end_with_items");
				}
				else{
					mentorText.text = Localization.Get("mentor_not_full_end_purchased");
				}
			}
		}
		
		public void OnProceedButtonClick()
		{
			manager.AudioManager.PlaySound("Tap the screen");
			if(manager.IsSecretRoom)
			{
				manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
				Application.LoadLevel("MoreGamesMenu");
				return;
			}
			else
			{
				if (manager.IsItemCollected)
				{
					GameObject alertObject = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
					alertObject.AddComponent<LoadingScreenController>();
					alertObject.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
					manager.IsSecretRoom = true;
					Application.LoadLevel("SecretRoom");
					return;
				}
			}
			
			// Sets the more-games and secret-room return targets before the status screen loads.
			manager.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "StartMenu";
			manager.lastTransition[TransitionMenuType.transition_SecretRoom] = "MoreGamesMenu";
			Application.LoadLevel("ItemCollectionStatus");
		}
	}
}
