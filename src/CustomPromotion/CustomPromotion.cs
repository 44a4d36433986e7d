/*
 * Supplies the data behind each promotion banner. FeatureInfo fills its text, links and image for
 * one FeatureType, taking them from an XML file and PNG under the persistent data path, or from
 * bundled Resources when no saved XML exists. Utilities.GetDictionaryFromXml flattens the XML into
 * element-name and text pairs, and SetInfoForType picks that type's entries using the keys in
 * Constants. SaveImage writes a PNG under the same name the loader reads later. Parameters is a
 * separate XmlSerializer mapping with Load and LoadFromText helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace CustomPromotion
{
	/// <summary>
	/// Holds the file and folder names for the saved and bundled copies, the image file name for
	/// each feature, and the dictionary keys read by SetInfoForType. The fields are static but
	/// writable, so changing one at runtime affects every later load.
	/// </summary>
	public static class Constants
	{
		public static string XmlFileName = "CustomPromotion";
		public static string FolderName = "CustomPromotion";

		public static string MainMenuFeatureImageName = "MainMenuFeatureImage";
		public static string MoreGamesFirstFeatureImageName = "MoreGamesFirstFeatureImage";
		public static string MoreGamesSecondFeatureImageName = "MoreGamesSecondFeatureImage";
		
		/// <summary>
		/// Matches the three FeatureType values other than None.
		/// </summary>
		public static int FeatureTypeCount = 3;

#region XML Keys
		public static string MainMenuFeatureTextKey = "mangFeat_txt";
		public static string MainMenuFeatureImageKey = "mangFeat_img";
		public static string MainMenuFeatureAmzLinkTextKey = "mangFeat_link_amz";
		public static string MainMenuFeatureAndLinkTextKey = "mangFeat_link_and";
		public static string MainMenuFeatureIOsLinkTextKey = "mangFeat_link_ios";
		
		
		public static string MoreGamesFirstFeatureTextKey = "mang1_txt";
		public static string MoreGamesFirstFeatureImageKey = "mang1_img";
		public static string MoreGamesFirstFeatureAmzLinkTextKey = "mang1_link_amz";
		public static string MoreGamesFirstFeatureAndLinkTextKey = "mang1_link_and";
		public static string MoreGamesFirstFeatureIOsLinkTextKey = "mang1_link_ios";

		public static string MoreGamesSecondFeatureTextKey = "mang2_txt";
		public static string MoreGamesSecondFeatureImageKey = "mang2_img";
		public static string MoreGamesSecondFeatureAmzLinkTextKey = "mang2_link_amz";
		public static string MoreGamesSecondFeatureAndLinkTextKey = "mang2_link_and";
		public static string MoreGamesSecondFeatureIOsLinkTextKey = "mang2_link_ios";
#endregion
	}

    public enum FeatureType
    {
        None,
        MainMenuFeature,
        MoreGamesFirstFeature,
        MoreGamesSecondFeature
    }

	public static class Utilities
	{
		/// <summary>
		/// Messages are written only when Debug.isDebugBuild is true, so release builds print
		/// nothing.
		/// </summary>
		public static void Log(string text)
		{
			if (Debug.isDebugBuild)
				Debug.Log("CustomPromotion : " + text);
		}
		
		public static void Warning(string text)
		{
			if (Debug.isDebugBuild)
				Debug.LogWarning("CustomPromotion : " + text);
		}
		
		/// <summary>
		/// Flattens XML into pairs by remembering the name of the last opened element and storing
		/// each text node under it. For example,
		/// &lt;root&gt;&lt;mang1_txt&gt;Hi&lt;/mang1_txt&gt;&lt;/root&gt; yields mang1_txt mapped
		/// to Hi, and root adds nothing because it has no text of its own. Nesting and attributes
		/// are lost.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, string> GetDictionaryFromXml(string xml)
		{
			Dictionary<string, string> info = new Dictionary<string, string>();
			
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				string key = string.Empty;
				
				while (reader.Read())
				{
				    switch (reader.NodeType) 
					{
				        case XmlNodeType.Element:
							// End tags do not clear the key, so text that follows a closing tag is
							// stored under the last opened element.
							key = reader.Name;
				            break;
				        case XmlNodeType.Text: 
							// Dictionary.Add throws ArgumentException if the same element name
							// carries text twice. Whitespace between tags arrives as a Whitespace
							// node rather than Text, so it is skipped.
							info.Add(key, reader.Value);
				            break;
				    }
				}
			}
			
			return info;
		}
		
		public static void SaveXml(XmlDocument xml, string path)
		{
			// To save a document to a file. 
        	xml.Save(path); 
		}
	}
	
	public class FeatureInfo
	{
		public string ImageUrl { get; set; }
		public Texture2D Image { get; set; }
		public string ImageName { get; set; }
		
		public string Text { get; set; }
		
		public string AmzLink { get; set; }
		public string AndLink { get; set; }
		public string IOsLink { get; set; }
		
		/// <summary>
		/// Fills this instance for one feature. If the saved XML file exists in the persistent data
		/// path, both text and image come from there; otherwise both come from Resources under the
		/// CustomPromotion folder. The choice rests on the XML file alone, so a saved XML without
		/// its PNG makes File.ReadAllBytes throw.
		/// </summary>
		public void LoadDefaultParamethers(FeatureType type)
		{
			string path = Path.Combine(Application.persistentDataPath, Constants.XmlFileName);
			
			if (System.IO.File.Exists(path))
			{
				byte[] bytes = File.ReadAllBytes(path);
				// The first character, the byte order mark the file is saved with, is then dropped,
				// so the XML must begin at the file's second character.
				string str = Encoding.UTF8.GetString(bytes);
				str = str.Substring(1, str.Length - 1);
				
				SetInfoForType(type, Utilities.GetDictionaryFromXml(str));
				
                // LoadImage replaces the 4 by 4 size with the size of the decoded PNG or JPG data.
                Image = new Texture2D(4, 4);
                byte[] imageData = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, GetImageNameForType(type)));
                Image.LoadImage(imageData);
			}
			else
			{	
				string resourcePath = Constants.FolderName + "/" + Constants.XmlFileName;
		
				TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
				// If the resource is missing, textAsset is null and reading .text throws. Once
				// parsed, the text asset is unloaded, while the image is loaded separately and
				// kept on Image.
				SetInfoForType(type, Utilities.GetDictionaryFromXml(textAsset.text));
				Resources.UnloadAsset(textAsset);
				
				// The as cast leaves Image null if the resource is missing or is not a Texture2D.
				Image = Resources.Load(Constants.FolderName + "/" + GetImageNameForType(type)) as Texture2D;
			}
		}
		
		/// <summary>
		/// Copies the five entries for the given type, and a missing key throws
		/// KeyNotFoundException. FeatureType.None matches no case and leaves every property
		/// unchanged. ImageName comes from Constants, not from the dictionary.
		/// </summary>
		public void SetInfoForType(FeatureType type, Dictionary<string, string> info)
		{
			switch (type)
			{
				case FeatureType.MainMenuFeature:
					ImageUrl = info[Constants.MainMenuFeatureImageKey];
					Text = info[Constants.MainMenuFeatureTextKey];
					ImageName = CustomPromotion.Constants.MainMenuFeatureImageName;
					AmzLink = info[Constants.MainMenuFeatureAmzLinkTextKey];
					AndLink = info[Constants.MainMenuFeatureAndLinkTextKey];
					IOsLink = info[Constants.MainMenuFeatureIOsLinkTextKey];
					break;
				case FeatureType.MoreGamesFirstFeature:
					ImageUrl = info[Constants.MoreGamesFirstFeatureImageKey];
					Text = info[Constants.MoreGamesFirstFeatureTextKey];
					ImageName = CustomPromotion.Constants.MoreGamesFirstFeatureImageName;
					AmzLink = info[Constants.MoreGamesFirstFeatureAmzLinkTextKey];
					AndLink = info[Constants.MoreGamesFirstFeatureAndLinkTextKey];
					IOsLink = info[Constants.MoreGamesFirstFeatureIOsLinkTextKey];
					break;
				case FeatureType.MoreGamesSecondFeature:
					ImageUrl = info[Constants.MoreGamesSecondFeatureImageKey];
					Text = info[Constants.MoreGamesSecondFeatureTextKey];
					ImageName = CustomPromotion.Constants.MoreGamesSecondFeatureImageName;
					AmzLink = info[Constants.MoreGamesSecondFeatureAmzLinkTextKey];
					AndLink = info[Constants.MoreGamesSecondFeatureAndLinkTextKey];
					IOsLink = info[Constants.MoreGamesSecondFeatureIOsLinkTextKey];
					break;
			}
		}
		
		/// <summary>
		/// Writes img as a PNG under the persistent data path, using the same per-type name that
		/// LoadDefaultParamethers reads back. A texture that is not a Texture2D leaves tex null,
		/// and EncodeToPNG then throws; the texture must also be readable.
		/// </summary>
		public void SaveImage(FeatureType type, Texture img)
		{
			string imageName = GetImageNameForType(type);
			
			Texture2D tex = img as Texture2D;
			
			var bytes = tex.EncodeToPNG();
			
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, imageName), bytes);
		
		}
		
		/// <summary>
		/// Maps each type to its image file name with no extension. None falls through every case.
		/// </summary>
		public string GetImageNameForType(FeatureType type)
		{
			string imageName = string.Empty;
			
			switch (type)
			{
				case FeatureType.MainMenuFeature:
					imageName = CustomPromotion.Constants.MainMenuFeatureImageName;
					break;
				case FeatureType.MoreGamesFirstFeature:
					imageName = CustomPromotion.Constants.MoreGamesFirstFeatureImageName;
					break;
				case FeatureType.MoreGamesSecondFeature:
					imageName = CustomPromotion.Constants.MoreGamesSecondFeatureImageName;
					break;
			}	
		
			return imageName;
		}
		
		/// <summary>
		/// Always returns AndLink, whatever the platform; AmzLink and IOsLink are not consulted
		/// here.
		/// </summary>
		public string GetURL()
		{
			return AndLink;
		}
	}

    /// <summary>
    /// XmlSerializer maps the instance fields to attributes of the root element, and each of them
    /// holds test until deserialization overwrites it.
    /// </summary>
    public class Parameters
    {
		[XmlAttribute("mangFeat_txt")]
		public string MainMenuFeatureText = "test";
        [XmlAttribute("mangFeat_img")]
        public string MainMenuFeatureImage = "test";
		
		[XmlAttribute("mangFeat_link_amz")]
		public string MainMenuFeatureAmzLink = "test";
		[XmlAttribute("mangFeat_link_and")]
		public string MainMenuFeatureAndLink = "test";
		[XmlAttribute("mangFeat_link_ios")]
		public string MainMenuFeatureIOsLink = "test";


        [XmlAttribute("mang1Feat_txt")]
        public string MoreGamesFirstFeatureText = "test";
        [XmlAttribute("mang1Feat_img")]
        public string MoreGamesFirstImage = "test";
		
		[XmlAttribute("mang1Feat_link_amz")]
		public string MoreGamesFirstFeatureAmzLink = "test";
		[XmlAttribute("mang1Feat_link_and")]
		public string MoreGamesFirstFeatureAndLink = "test";
		[XmlAttribute("mang1Feat_link_ios")]
		public string MoreGamesFirstFeatureIOsLink = "test";
		
		
        [XmlAttribute("mang2Feat_txt")]
        public string MoreGamesSecondFeatureText = "test";
        [XmlAttribute("mang2Feat_img")]
        public string MoreGamesSecondImage = "test";
		[XmlAttribute("mang2Feat_link_amz")]
		public string MoreGamesSecondFeatureAmzLink = "test";
		[XmlAttribute("mang2Feat_link_and")]
		public string MoreGamesSecondFeatureAndLink = "test";
		[XmlAttribute("mang2Feat_link_ios")]
		public string MoreGamesSecondFeatureIOsLink = "test";
		
        /// <summary>
        /// FileMode.Open throws if the file does not exist, and the using block closes the stream
        /// even when deserialization throws.
        /// </summary>
        public static Parameters Load(string path)
        {
            var serializer = new XmlSerializer(typeof(Parameters));
            using (var stream = new FileStream(path, FileMode.Open))
            {
                return serializer.Deserialize(stream) as Parameters;
            }
        }

        /// <summary>
        /// Uses the same mapping as Load but reads from a string; malformed input raises
        /// InvalidOperationException from the serializer.
        /// </summary>
        public static Parameters LoadFromText(string text)
        {
            var serializer = new XmlSerializer(typeof (Parameters));
            return serializer.Deserialize(new StringReader(text)) as Parameters;
        }
    }
		
}
