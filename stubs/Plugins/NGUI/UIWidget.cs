// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture): they keep their values;
// no layout engine runs here, so anchors are only kept.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
	}

	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void UpdateAnchors()
	{
	}

	public void Update()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
