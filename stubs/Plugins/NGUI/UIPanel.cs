// Stand-in for NGUI's UIPanel, UIRoot, UIButton, UIAtlas and SpringPosition: values kept only.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int sortingOrder;

	public void Update()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		FixedSize
	}

	public Scaling scalingStyle;
	public int manualHeight;
	public int minimumHeight;
	public int maximumHeight;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}

public class UIAtlas : MonoBehaviour
{
}

public class SpringPosition : MonoBehaviour
{
}
