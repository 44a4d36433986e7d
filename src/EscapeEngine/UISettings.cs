/*
 * Builds the interface styling data once, in the constructor, by loading the UISettings XML and
 * walking from its single UI node down to one child per element group. The four buttons share
 * LoadButtonDataFromXml, while the ad bar, caption and mentor are filled field by field, all using
 * the small helpers for text, anchor, color and texture. Every helper reads required attributes
 * directly, so a missing attribute or child ends construction with an exception instead of a
 * default.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace EscapeEngine
{
	/// <summary>
	/// Xml Wrapper for UI Settings.
	/// </summary>
	public class UISettings
	{
		public ButtonStruct defaultButton;
		public ButtonStruct bigButton;
		public ButtonStruct imageButton;
		public ButtonStruct inventoryButton;
		public AdPanelStruct adBarPanel;
		public CaptionStruct caption;
		public MentorStruct mentor;
		
		/// <summary>
		/// Reads the whole file in a fixed order and keeps nothing between instances, so each new
		/// UISettings calls the loader and parses the XML again.
		/// </summary>
		public UISettings ()
		{
			XmlDocument uiXml = XmlDataHelper.GenerateAndLoadXmlDocument ("ApplicationSettings/UISettings");
			
			XmlNode settingsNode = XmlDataHelper.FindUniqueTag(uiXml, "UI");
			
			defaultButton = LoadButtonDataFromXml(XmlDataHelper.FindUniqueTagInChild(settingsNode, "DefaultButton", false));
			bigButton = LoadButtonDataFromXml(XmlDataHelper.FindUniqueTagInChild(settingsNode, "BigButton", false));
			imageButton = LoadButtonDataFromXml(XmlDataHelper.FindUniqueTagInChild(settingsNode, "ImageButton", false));
			inventoryButton = LoadButtonDataFromXml(XmlDataHelper.FindUniqueTagInChild(settingsNode, "InventoryButton", false));
			
			XmlNode adBarNode = XmlDataHelper.FindUniqueTagInChild(settingsNode, "AdBarPanel", false);
			XmlNode bgNode = XmlDataHelper.FindUniqueTagInChild(adBarNode, "Background", false);
			// The ad bar background takes only a sprite name and an Anchor child; no color is read
			// for it.
			adBarPanel.bgSpriteName = bgNode.Attributes["spriteName"].Value;
			adBarPanel.bgAnchor = LoadAnchorFromXml(XmlDataHelper.FindUniqueTagInChild(bgNode, "Anchor", false));
			
			adBarPanel.texture = LoadTextureFromXml(XmlDataHelper.FindUniqueTagInChild(adBarNode, "Texture", false));
			
			XmlNode captionNode = XmlDataHelper.FindUniqueTagInChild(settingsNode, "Caption", false);
			caption.caption = LoadTextFromXml(XmlDataHelper.FindUniqueTagInChild(captionNode, "BaseCaption", false));
			caption.text = LoadTextFromXml(XmlDataHelper.FindUniqueTagInChild(captionNode, "Text", false));
			
			XmlNode mentorNode = XmlDataHelper.FindUniqueTagInChild(settingsNode, "Mentor", false);
			XmlNode imageNode = XmlDataHelper.FindUniqueTagInChild(mentorNode, "Image", false);
			mentor.image = imageNode.Attributes["spriteName"].Value;
			// Width, height and both anchors go through int.Parse, so a value such as 120.5 throws
			// a FormatException.
			mentor.imgWidth = int.Parse(imageNode.Attributes["width"].Value);
			mentor.imgHeight = int.Parse(imageNode.Attributes["height"].Value);
			mentor.imgAnchor = new AnchorStruct();
			// Only right and bottom come from XML; left and top are fixed at 0, so the image is
			// placed by its right and bottom anchors alone.
			mentor.imgAnchor.left = 0;
			mentor.imgAnchor.right = int.Parse(imageNode.Attributes["rightAnchor"].Value);
			mentor.imgAnchor.top = 0;
			mentor.imgAnchor.bottom = int.Parse(imageNode.Attributes["bottomAnchor"].Value);
			
			// bgNode is reused for the mentor's Background, and unlike the ad bar, the r, g, b and
			// a attributes on this node are read as the background color.
			bgNode = XmlDataHelper.FindUniqueTagInChild(mentorNode, "Background", false);
			mentor.backgroundName = bgNode.Attributes["spriteName"].Value;
			mentor.backgroundColor = LoadColorFromXml(bgNode);
			mentor.backgroundAnchor = LoadAnchorFromXml(XmlDataHelper.FindUniqueTagInChild(bgNode, "Anchor", false));
			
			XmlNode textNode = XmlDataHelper.FindUniqueTagInChild(mentorNode, "Text", false);
			mentor.text = LoadTextFromXml(textNode);
			mentor.textAnchor = LoadAnchorFromXml(XmlDataHelper.FindUniqueTagInChild(textNode, "Anchor", false));
		}
		
		/// <summary>
		/// Reads one button node: a Background child holding both sprite names, the size and two
		/// color children, followed by Label, Sprite and Texture children. All four button kinds
		/// use it, so every button node needs this full layout.
		/// </summary>
		private ButtonStruct LoadButtonDataFromXml(XmlNode targetNode)
		{
			ButtonStruct button = new ButtonStruct();
			
			XmlNode bgNode = XmlDataHelper.FindUniqueTagInChild(targetNode, "Background", false);
			button.defaultBackgroundSprite = bgNode.Attributes["defaultSprite"].Value;
			button.pressedBackgroundSprite = bgNode.Attributes["pressedSprite"].Value;
			button.width = int.Parse(bgNode.Attributes["width"].Value);
			button.height = int.Parse(bgNode.Attributes["height"].Value);
			
			button.baseColor = LoadColorFromXml(XmlDataHelper.FindUniqueTagInChild(bgNode, "DefaultColor", false));
			button.pressedColor = LoadColorFromXml(XmlDataHelper.FindUniqueTagInChild(bgNode, "PressedColor", false));
			
			button.label = LoadTextFromXml(XmlDataHelper.FindUniqueTagInChild(targetNode, "Label", false));
			
			XmlNode spriteNode = XmlDataHelper.FindUniqueTagInChild(targetNode, "Sprite", false);
			// bool.Parse accepts only true or false, in any letter case, so 1 or yes throws. dx
			// and dy are read with the invariant culture, whatever the device's decimal separator.
			button.useSprite = bool.Parse(spriteNode.Attributes["useSprite"].Value);
			button.spriteDx = float.Parse(spriteNode.Attributes["dx"].Value, CultureInfo.InvariantCulture);
			button.spriteDy = float.Parse(spriteNode.Attributes["dy"].Value, CultureInfo.InvariantCulture);
			
			button.texture = LoadTextureFromXml(XmlDataHelper.FindUniqueTagInChild(targetNode, "Texture", false));
			
			return button;
		}
		
		/// <summary>
		/// Font size, color, shadow flag and offsets are all attributes of the same node, so a text
		/// node must also carry r, g, b and a.
		/// </summary>
		private TextStruct LoadTextFromXml(XmlNode targetNode)
		{
			return new TextStruct() {
				size = int.Parse(targetNode.Attributes["fontSize"].Value),
				color = LoadColorFromXml(targetNode),
				useShadows = bool.Parse(targetNode.Attributes["useShadow"].Value),
				dx = float.Parse(targetNode.Attributes["dx"].Value, CultureInfo.InvariantCulture),
				dy = float.Parse(targetNode.Attributes["dy"].Value, CultureInfo.InvariantCulture)
			};
		}
		
		private AnchorStruct LoadAnchorFromXml(XmlNode targetNode)
		{
			return new AnchorStruct() {
				left = int.Parse(targetNode.Attributes["left"].Value),
				right = int.Parse(targetNode.Attributes["right"].Value),
				top = int.Parse(targetNode.Attributes["top"].Value),
				bottom = int.Parse(targetNode.Attributes["bottom"].Value)
			};
		}
		
		/// <summary>
		/// Attributes are written on a 0 to 255 scale and mapped to Unity's 0 to 1 range. For
		/// example, r=255, g=128, b=0, a=255 gives (1, 0.502, 0, 1). Values above 255 are not
		/// clamped here.
		/// </summary>
		private Color LoadColorFromXml(XmlNode targetNode)
		{
			float r = float.Parse(targetNode.Attributes["r"].Value, CultureInfo.InvariantCulture);
			float g = float.Parse(targetNode.Attributes["g"].Value, CultureInfo.InvariantCulture);
			float b = float.Parse(targetNode.Attributes["b"].Value, CultureInfo.InvariantCulture);
			float a = float.Parse(targetNode.Attributes["a"].Value, CultureInfo.InvariantCulture);
			
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}
		
		/// <summary>
		/// spriteName and color are read even when useTexture is false, so those attributes must be
		/// present either way.
		/// </summary>
		private TextureStruct LoadTextureFromXml(XmlNode targetNode)
		{
			return new TextureStruct() {
				useTexture = bool.Parse(targetNode.Attributes["useTexture"].Value),
				spriteName = targetNode.Attributes["spriteName"].Value,
				color = LoadColorFromXml(targetNode),
				anchor = LoadAnchorFromXml(XmlDataHelper.FindUniqueTagInChild(targetNode, "Anchor", false))
			};
		}
	}
}
