/*
 * Drives one banner. On Start it shows the default info at once and then subscribes FearureLoaded
 * to the PromotionManager event matching its type. OpenUrl later opens the link of whichever info
 * was shown last.
 */
using UnityEngine;
using CustomPromotion;

public class LoadCustomPromo : MonoBehaviour
{
	[SerializeField]
	UILabel label;
	[SerializeField]
	UITexture texture;
	[SerializeField]
	FeatureType type;
	
	FeatureInfo _info;
	
	// Use this for initialization
	void Start ()
	{
		SetupDefaultInfo();
		
		// Removing the handler before adding it keeps a repeated Start from attaching it twice.
		switch (type)
		{
			case FeatureType.MainMenuFeature:
				PromotionManager.OnReceivedMainFeatureInfoEvent -= FearureLoaded;
				PromotionManager.OnReceivedMainFeatureInfoEvent += FearureLoaded;
				break;
			case FeatureType.MoreGamesFirstFeature:
				PromotionManager.OnReceivedMoreGamesFirstFeatureInfoEvent -= FearureLoaded;
				PromotionManager.OnReceivedMoreGamesFirstFeatureInfoEvent += FearureLoaded;
				break;
			case FeatureType.MoreGamesSecondFeature:
				PromotionManager.OnReceivedMoreGamesSecondFeatureInfoEvent -= FearureLoaded;
				PromotionManager.OnReceivedMoreGamesSecondFeatureInfoEvent += FearureLoaded;
				break;
		}
	}
	
    void SetupDefaultInfo()
    {
        _info = PromotionManager.GetDefaultInfoForFeature(type);
        FearureLoaded(_info);
    }
	
	void FearureLoaded(FeatureInfo info)
	{		
		// Detaches from all three events, whichever one fired.
		PromotionManager.OnReceivedMainFeatureInfoEvent -= FearureLoaded;
		PromotionManager.OnReceivedMoreGamesFirstFeatureInfoEvent -= FearureLoaded;
		PromotionManager.OnReceivedMoreGamesSecondFeatureInfoEvent -= FearureLoaded;
		
		_info = info;
		
		texture.mainTexture = info.Image;
		// The Equals(null) check also catches a label whose Unity object has been destroyed.
		if (label != null && !label.Equals(null))
		{
			label.text = info.Text;
		}
	}
	
	public void OpenUrl()
	{
		Debug.Log("try open URL = " + _info.GetURL());
        Application.OpenURL(_info.GetURL()); 
	}
}
