/*
 * Tests promotion banners. Banner builds a LoadCustomPromo with label, texture and feature type
 * wired by name; without downloaded data it shows bundled text and a one-pixel texture. The
 * download test serves a generated promotion XML and PNG bytes from a local HttpListener on a
 * background thread. It points the settings at that server and pumps frames until the loading
 * object is gone, then checks what was saved and shown.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CustomPromotion;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PromotionTests : GameTest
	{
		// A PNG header of 3 x 2 pixels: all the stand-in texture reads.
		static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };

		static LoadCustomPromo Banner(FeatureType type, out UILabel label, out UITexture texture)
		{
			LoadCustomPromo promo = Make<LoadCustomPromo>("Promo");
			Set(promo, "label", label = Make<UILabel>("Label", promo.gameObject));
			Set(promo, "texture", texture = Make<UITexture>("Texture", promo.gameObject));
			Set(promo, "type", type);
			// One frame lets the banner fill its label and texture before the test reads them.
			Frames(1);
			return promo;
		}

		[Fact]
		public void BannerShowsBundledDefaultAndOpensItsLink()
		{
			LoadCustomPromo promo = Banner(FeatureType.MoreGamesSecondFeature, out UILabel label, out UITexture texture);
			Assert.Equal("More games", label.text);
			Assert.Equal(1, texture.mainTexture.width);
			promo.OpenUrl();
			// OpenUrl records the bundled default link in EngineHost.OpenedUrls.
			Assert.Equal(new[] { "https://example.com/" }, EngineHost.OpenedUrls);
		}

		[Fact]
		public void ParametersReadTheirLinksFromTheXml()
		{
			// Attribute names map to properties: mangFeat_txt to MainMenuFeatureText,
			// mangFeat_link_and to MainMenuFeatureAndLink, and mang2Feat_link_ios to
			// MoreGamesSecondFeatureIOsLink.
			Parameters parameters = Parameters.LoadFromText("<Parameters mangFeat_txt=\"Play\" mangFeat_link_and=\"https://a.example/\" mang2Feat_link_ios=\"https://b.example/\" />");
			Assert.Equal("Play", parameters.MainMenuFeatureText);
			Assert.Equal("https://a.example/", parameters.MainMenuFeatureAndLink);
			Assert.Equal("https://b.example/", parameters.MoreGamesSecondFeatureIOsLink);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DownloadedPromotionIsSavedAndShownOnlyWhenEveryImageLoads(bool allImages)
		{
			// A free port is found by binding a TcpListener to port 0 and closing it; the
			// HttpListener then takes that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			StringBuilder xml = new StringBuilder("<CustomPromotion>");
			foreach (string f in new[] { "mangFeat", "mang1", "mang2" })
			{
				// Each of the three features gets a text, an image URL on the local server and one
				// link for each suffix amz, and, ios.
				xml.AppendFormat("<{0}_txt>{0} text</{0}_txt><{0}_img>{1}{0}.png</{0}_img>", f, url);
				foreach (string l in new[] { "amz", "and", "ios" })
					xml.AppendFormat("<{0}_link_{1}>https://{0}.example/{1}</{0}_link_{1}>", f, l);
			}
			xml.Append("</CustomPromotion>");

			using (HttpListener server = new HttpListener())
			{
				server.Prefixes.Add(url);
				server.Start();
				new Thread(() =>
				{
					// GetContext throws once the server stops, which ends the loop through the
					// empty catch.
					try
					{
						while (true)
						{
							HttpListenerContext c = server.GetContext();
							string path = c.Request.Url.AbsolutePath;
							// promo.xml returns the generated XML. Every image returns the PNG
							// bytes except mang2.png, which gets a 404 when allImages is false.
							byte[] body = path == "/promo.xml" ? Encoding.UTF8.GetBytes(xml.ToString())
								: allImages || path != "/mang2.png" ? Png : null;
							c.Response.StatusCode = body == null ? 404 : 200;
							c.Response.Close(body ?? new byte[0], false);
						}
					}
					catch (Exception)
					{
					}
				}) { IsBackground = true }.Start();

				SettingsSystem.ApplicationSettings.Set(new CustomPromotionSettings { XmlURL = url + "promo.xml" });
				int raised = 0;
				PromotionManager.OnReceivedMoreGamesFirstFeatureInfoEvent += i => raised++;
				PromotionManager.OnReceivedMoreGamesSecondFeatureInfoEvent += i => raised++;
				// Read only so the GameManager singleton exists before the banner is created.
				_ = GameManager.Instance;
				LoadCustomPromo promo = Banner(FeatureType.MainMenuFeature, out UILabel label, out UITexture texture);
				Assert.Equal("More games", label.text);
				// Waits up to 1000 rounds of 10 ms for the WWWLoading object to go away.
				for (int i = 0; i < 1000 && GameObject.Find("WWWLoading") != null; i++)
				{
					Thread.Sleep(10);
					Frames(1);
				}
				Assert.Null(GameObject.Find("WWWLoading"));

				// When every image loads, the promotion and second feature image are saved and
				// both feature events fire. The banner then switches to the downloaded text, the
				// 3-pixel texture and the and link. One missing image leaves nothing saved and the
				// defaults in place.
				Assert.Equal(allImages, File.Exists(Path.Combine(Persistent, "CustomPromotion")));
				Assert.Equal(allImages, File.Exists(Path.Combine(Persistent, "MoreGamesSecondFeatureImage")));
				Assert.Equal(allImages ? 2 : 0, raised);
				Assert.Equal(allImages ? "mangFeat text" : "More games", label.text);
				Assert.Equal(allImages ? 3 : 1, texture.mainTexture.width);
				promo.OpenUrl();
				Assert.Equal(allImages ? "https://mangFeat.example/and" : "https://example.com/", EngineHost.OpenedUrls[0]);
				Assert.Equal(allImages ? "mang2 text" : "More games", PromotionManager.GetDefaultInfoForFeature(FeatureType.MoreGamesSecondFeature).Text);
				server.Stop();
			}
		}
	}
}
