/*
 * Gives each promotion banner its info: the saved or bundled default at once, and, when
 * CustomPromotionSettings names a URL, a fresh copy downloaded at start. The XML and the three
 * images are saved under the persistent data path only when all of them arrived, so the loader in
 * FeatureInfo always finds a complete set; then each feature's event is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EscapeEngine;
using UnityEngine;

namespace CustomPromotion
{
	public static class PromotionManager
	{
		public static event Action<FeatureInfo> OnReceivedMainFeatureInfoEvent;
		public static event Action<FeatureInfo> OnReceivedMoreGamesFirstFeatureInfoEvent;
		public static event Action<FeatureInfo> OnReceivedMoreGamesSecondFeatureInfoEvent;

		public static FeatureInfo GetDefaultInfoForFeature(FeatureType type)
		{
			FeatureInfo info = new FeatureInfo();
			info.LoadDefaultParamethers(type);
			return info;
		}

		public static void Init()
		{
			CustomPromotionSettings settings = (CustomPromotionSettings)SettingsSystem.ApplicationSettings.Get(typeof(CustomPromotionSettings));
			if (!string.IsNullOrEmpty(settings.XmlURL))
			{
				WWWLoading.CreateLoading().DownloadObject(settings.XmlURL, XmlLoaded);
			}
		}

		static void XmlLoaded(WWWLoadingObject loaded, string key)
		{
			if (loaded.error != WWWLoadingError.None)
			{
				Debug.LogError("CustomPromotion : " + key + " : " + loaded.www.error);
				return;
			}

			string xml = loaded.www.text.TrimStart('\uFEFF');
			Dictionary<FeatureType, Texture2D> images = new Dictionary<FeatureType, Texture2D>();
			int answered = 0;
			try
			{
				Dictionary<string, string> info = Utilities.GetDictionaryFromXml(xml);
				for (int i = 1; i <= Constants.FeatureTypeCount; i++)
				{
					FeatureType type = (FeatureType)i;
					FeatureInfo feature = new FeatureInfo();
					feature.SetInfoForType(type, info);
					WWWLoading.CreateLoading().DownloadObject(feature.ImageUrl, (image, imageKey) =>
					{
						if (image.error != WWWLoadingError.None)
						{
							Debug.LogError("CustomPromotion : " + imageKey + " : " + image.www.error);
						}
						else
						{
							images[type] = image.www.texture;
						}

						if (++answered == Constants.FeatureTypeCount && images.Count == answered)
						{
							Save(xml, images);
						}
					});
				}
			}
			catch (Exception e)
			{
				Debug.LogError("CustomPromotion : " + key + " : " + e.Message);
			}
		}

		static void Save(string xml, Dictionary<FeatureType, Texture2D> images)
		{
			FeatureInfo saver = new FeatureInfo();
			foreach (KeyValuePair<FeatureType, Texture2D> image in images)
			{
				saver.SaveImage(image.Key, image.Value);
			}
			// LoadDefaultParamethers drops the first character: the byte-order mark.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, Constants.XmlFileName), xml, new UTF8Encoding(true));

			Raise(OnReceivedMainFeatureInfoEvent, FeatureType.MainMenuFeature);
			Raise(OnReceivedMoreGamesFirstFeatureInfoEvent, FeatureType.MoreGamesFirstFeature);
			Raise(OnReceivedMoreGamesSecondFeatureInfoEvent, FeatureType.MoreGamesSecondFeature);
		}

		static void Raise(Action<FeatureInfo> handler, FeatureType type)
		{
			if (handler != null)
			{
				handler(GetDefaultInfoForFeature(type));
			}
		}
	}
}
