/*
 * Plain value structs for UI layout and styling. They cover anchors as four integer offsets, text
 * size, colour and shadow, and sprite or texture choices. Buttons, ad panels, captions and the
 * mentor panel are built from these pieces.
 */
using UnityEngine;

// Values read from ApplicationSettings/UISettings by UISettings

namespace EscapeEngine
{
	public struct AnchorStruct
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}

	/// <summary>
	/// A default-constructed struct has every Color transparent black, every string null and every
	/// flag false.
	/// </summary>
	public struct TextStruct
	{
		public int size;
		public Color color;
		public bool useShadows;
		public float dx;
		public float dy;
	}

	public struct TextureStruct
	{
		public bool useTexture;
		public string spriteName;
		public Color color;
		public AnchorStruct anchor;
	}

	public struct ButtonStruct
	{
		public string defaultBackgroundSprite;
		public string pressedBackgroundSprite;
		public int width;
		public int height;
		public Color baseColor;
		public Color pressedColor;
		public TextStruct label;
		public bool useSprite;
		public float spriteDx;
		public float spriteDy;
		public TextureStruct texture;
	}

	public struct AdPanelStruct
	{
		public string bgSpriteName;
		public AnchorStruct bgAnchor;
		public TextureStruct texture;
	}

	public struct CaptionStruct
	{
		public TextStruct caption;
		public TextStruct text;
	}

	public struct MentorStruct
	{
		public string image;
		public int imgWidth;
		public int imgHeight;
		public AnchorStruct imgAnchor;
		public string backgroundName;
		public Color backgroundColor;
		public AnchorStruct backgroundAnchor;
		public TextStruct text;
		public AnchorStruct textAnchor;
	}
}
