/*
 * Data classes stored as XML through the settings system, each field written as an attribute of
 * its class element. UserSettings registers UserData under the file name UserData.
 */
using System;
using System.Xml.Serialization;

// Settings classes read through SettingsSystem.ApplicationSettings and SettingsSystem.UserSettings

namespace EscapeEngine
{
	[Serializable]
	public class UserData
	{
		/// <summary>
		/// If an attribute is missing from the file, the serializer leaves its field at 0.
		/// </summary>
		[XmlAttribute("SavedLevelIndex")]
		public int SavedLevelIndex;
		[XmlAttribute("CollectedItems")]
		public int CollectedItems;
	}

	[Serializable]
	public class PurchaseSettigs
	{
		[XmlAttribute("BonusPack1ID")]
		public string BonusPack1ID;
		[XmlAttribute("BonusPack2ID")]
		public string BonusPack2ID;
		[XmlAttribute("BonusPack3ID")]
		public string BonusPack3ID;
		[XmlAttribute("AllInPackageID")]
		public string AllInPackageID;
		[XmlAttribute("RemoveAdsID")]
		public string RemoveAdsID;
		[XmlAttribute("ItemID")]
		public string ItemID;
	}

	[Serializable]
	public class AdsSettings
	{
		[XmlAttribute("MoPubAdKey")]
		public string MoPubAdKey;
		[XmlAttribute("MoPubIntersticialKey")]
		public string MoPubIntersticialKey;
		[XmlAttribute("AdColonyAppVersion")]
		public string AdColonyAppVersion;
		[XmlAttribute("AdColonyAppId")]
		public string AdColonyAppId;
		[XmlAttribute("AdColonyZoneId")]
		public string AdColonyZoneId;
	}

	[Serializable]
	public class YouTubeSettings
	{
		[XmlAttribute("YouTubePublicKey")]
		public string YouTubePublicKey;
	}

	[Serializable]
	public class BuildDate
	{
		[XmlAttribute("Show")]
		public bool Show;
		[XmlAttribute("Date")]
		public string Date;
	}

	/// <summary>
	/// Has no fields, so its XML is an empty element and reading it gives an object with nothing
	/// set.
	/// </summary>
	[Serializable]
	public class RateMeSettings
	{
	}

	[Serializable]
	public class FontConfig
	{
	}
}
