// Stand-in for the Unity engine: text, sound, texture and asset-bundle assets.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object
	{
		internal float length;

		internal AudioClip(float lengthSeconds) { length = lengthSeconds; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the size from a PNG (IHDR) or JPEG (SOF) header; other data is refused.
		public bool LoadImage(byte[] bytes)
		{
			int w = 0, h = 0;
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				w = ReadBigEndian(bytes, 16, 4);
				h = ReadBigEndian(bytes, 20, 4);
			}
			else if (bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8)
			{
				for (int i = 2; i + 8 < bytes.Length && bytes[i] == 0xFF; i += 2 + ReadBigEndian(bytes, i + 2, 2))
				{
					int m = bytes[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = ReadBigEndian(bytes, i + 5, 2);
						w = ReadBigEndian(bytes, i + 7, 2);
						break;
					}
				}
			}
			if (w <= 0 || h <= 0) return false;
			data = bytes;
			width = w;
			height = h;
			return true;
		}

		static int ReadBigEndian(byte[] b, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
			return v;
		}

		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
	}

	public class AssetBundle : Object
	{
		internal AssetBundle() { }

		// The engine's bundle format can't be read here: no objects come out.
		public Object[] LoadAllAssets() { return new Object[0]; }
	}
}
