/*
 * Shrinks and raises its object while ads are enabled, and restores it when they are disabled.
 * Init runs once, from Start or OnEnable. It captures the base scale, picks a factor from the
 * screen ratio, and subscribes CheckAdAndScaleIfNeed to the manager's ad-change event. OnEnable
 * and that event both call the check, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class UISizeWithAdController : MonoBehaviour
{
	private enum ObjectScaleState{
		state_NotScaled,
		state_Scaled
	}
	
	[SerializeField] private Vector3 scaleVector = new Vector3(0.9f, 0.9f, 0.9f);
	[SerializeField] private float scaleDY = 50;
	
	/// <summary>
	/// Each branch of the check is guarded by this state, so repeated checks do not apply the shift
	/// twice.
	/// </summary>
	private ObjectScaleState scaleState;
	private GameObject scaleObject;
	private Vector3 baseScale;
	
	private float scaleFactor = 1;

	float scaleProportion1 = 1.3f;
	float scaleProportion2 = 1.5f;
	float scaleProportion3 = 1.6f;
	float scaleProportion4 = 1.7f;

	bool wasInit;
	
	EscapeEngine.GameManager manager;
	
	void Start ()
	{
		Init ();
	}
	
	void OnDestroy()
	{
		if ( (manager != null) && (!manager.Equals(null)) )
		{
			manager.OnAdChanged -= CheckAdAndScaleIfNeed;
		}
	}

	void OnEnable ()
	{
		Init ();
		CheckAdAndScaleIfNeed();
	}
	
	void Init ()
	{
		if (wasInit)
		{
			return;
		}
		scaleObject = gameObject;
		manager = EscapeEngine.GameManager.Instance;
		baseScale = scaleObject.transform.localScale;
		scaleState = ObjectScaleState.state_NotScaled;
		SetScreenProportions();
		manager.OnAdChanged += CheckAdAndScaleIfNeed;
		wasInit = true;
	}
	
	void CheckAdAndScaleIfNeed ()
	{
		if (manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_NotScaled)
		{
			// With factor 1.2 the scale becomes 0.9 × 1.2 = 1.08 and the object moves up 50 × 1.2
			// = 60 units. The downward move uses the same product to undo it.
			scaleObject.transform.localScale = scaleVector * scaleFactor;
			scaleObject.transform.localPosition += Vector3.up * scaleDY * scaleFactor;
			scaleState = ObjectScaleState.state_Scaled;
		}
		
		else if (!manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_Scaled)
		{
			Debug.Log ("Check SCALE !!!");
			scaleObject.transform.localPosition += Vector3.down * scaleDY * scaleFactor;
			scaleObject.transform.localScale = baseScale;
			scaleState = ObjectScaleState.state_NotScaled;
		}
	}
	
	void SetScreenProportions ()
	{
		// A width/height ratio within 0.08 of 1.3, 1.5, 1.6 or 1.7 gives a factor of 1.2, 1.15,
		// 1.05 or 1.0, tested in that order, so 1.55 matches 1.5 first and gets 1.15. Other ratios
		// keep 1.
		float scaleScreenProportion = (float)Screen.width / (float)Screen.height;
		if (Mathf.Abs (scaleScreenProportion - scaleProportion1) <= 0.08f) 
		{
			scaleFactor = 1.2f;
		}
		else if (Mathf.Abs (scaleScreenProportion - scaleProportion2) <= 0.08f) 
		{
			scaleFactor = 1.15f;
		}
		else if (Mathf.Abs (scaleScreenProportion - scaleProportion3) <= 0.08f) 
		{
			scaleFactor = 1.05f;
		}
		else if (Mathf.Abs (scaleScreenProportion - scaleProportion4) <= 0.08f) 
		{
			scaleFactor = 1.0f;
		}
	}
}
