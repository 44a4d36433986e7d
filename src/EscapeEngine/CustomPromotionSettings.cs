/*
 * Serializable settings holding one URL, read from the XML attribute named xmlurl.
 */
namespace EscapeEngine
{
	[System.Serializable]
	public class CustomPromotionSettings
	{
		[System.Xml.Serialization.XmlAttributeAttribute("xmlurl")]
		public string XmlURL;
	}
}
