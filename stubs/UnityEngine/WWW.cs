// Stand-in for the Unity engine: WWW downloads (file:// from disk, http(s):// through HttpClient) on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEngineWait
	{
		static readonly HttpClient Http = new HttpClient();
		readonly Task task;
		byte[] data;
		string message;

		public WWW(string url) { task = Task.Run(() => Fetch(url)); }

		async Task Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					data = File.ReadAllBytes(url.Substring(7));
					return;
				}
				using (HttpResponseMessage r = await Http.GetAsync(url))
				{
					if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
					data = await r.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				message = e.Message;
			}
		}

		bool IEngineWait.keepWaiting { get { return !task.IsCompleted; } }

		public string error { get { task.Wait(); return message; } }

		public byte[] bytes { get { task.Wait(); return data; } }

		public string text
		{
			get { return bytes == null ? null : new StreamReader(new MemoryStream(data)).ReadToEnd(); }
		}

		public Texture2D texture
		{
			get
			{
				if (bytes == null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(data);
				return t;
			}
		}

		/// <summary>
		/// A new empty bundle is returned whatever the bytes hold; Unity builds the bundle from the
		/// downloaded data.
		/// </summary>
		public AssetBundle assetBundle { get { return bytes == null ? null : new AssetBundle(); } }
	}
}
