/*
 * Anchors this NGUI sprite's top and bottom edges to a given ad banner and reapplies anchors.
 */
using UnityEngine;

public class MentorImageController : MonoBehaviour {

	public void AttachImageToAdBanner(GameObject adsBanner)
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.bottomAnchor.target = adsBanner.transform;
		sprite.topAnchor.target = adsBanner.transform;
		sprite.UpdateAnchors();
	}
}
