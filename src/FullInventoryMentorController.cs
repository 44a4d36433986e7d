/*
 * Hides its own game object when NGUI reports a click on it.
 */
using UnityEngine;

public class FullInventoryMentorController : MonoBehaviour {

	void OnClick() {
        gameObject.SetActive(false);
	}

}
