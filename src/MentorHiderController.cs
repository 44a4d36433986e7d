/*
 * On click, plays the tap sound, hides the mentor, then hides this object itself.
 */
using UnityEngine;
using EscapeEngine;

public class MentorHiderController : MonoBehaviour {
	
	void OnClick () {
        GameManager.Instance.AudioManager.PlaySound("Tap the screen");
        MentorController.HideGameMentor();
        gameObject.SetActive(false);
        
	}
	

}
