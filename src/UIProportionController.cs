/*
 * Gives the UIRoot a fixed virtual height in Awake, derived from a base size in one of two modes.
 * It then updates an optional start panel so that it lays out at the new scale.
 */
using UnityEngine;

public class UIProportionController : MonoBehaviour
{
	public enum ResolutionType{
		resolutionByWidthHeight,
		resolutionByWidthOnly
	}
	
	public ResolutionType currentUIResolution;
	
	public UIPanel startPanel;
	public float baseWidth = 960;
	public float baseHeight = 640;
	void Awake ()
	{
		UIRoot root = gameObject.GetComponent<UIRoot>();
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		if (currentUIResolution == ResolutionType.resolutionByWidthHeight)
		{
			SetResolutionByWidthHeight(root);
		}
		else
		{
			SetResolutionByWidthOnly(root);
		}
		if (startPanel != null)
		{
			startPanel.Update();
		}
	}
	
	void SetResolutionByWidthHeight(UIRoot root)
	{	
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		root.manualHeight = (int)baseHeight;
		root.maximumHeight = (int)baseHeight;
		root.minimumHeight = (int)baseHeight;
		// A screen narrower than the base ratio (960/640 = 1.5) gets a taller height so the base
		// width still fits. For example, 1024 by 768 gives 768/1024 × 960 = 720.
		if( (float)Screen.width / (float)Screen.height < baseWidth/baseHeight ){
			float correctHeight = (float)Screen.height / (float)Screen.width * baseWidth;
			root.manualHeight = (int)correctHeight;
		}
	}
	void SetResolutionByWidthOnly(UIRoot root)
	{
		float correctHeight = (float)Screen.height / (float)Screen.width * baseWidth;
		root.manualHeight = (int)correctHeight;
	}
}
