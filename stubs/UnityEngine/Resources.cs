// Stand-in for the Unity engine: Resources — registered assets first, else files under EngineHost.DataPath/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (EngineHost.assets.TryGetValue(path, out Object a) && systemTypeInstance.IsInstanceOfType(a))
				return a;
			foreach (Object o in Files(Path.GetDirectoryName(path), Path.GetFileName(path)))
				if (systemTypeInstance.IsInstanceOfType(o))
					return o;
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var list = new List<T>();
			foreach (KeyValuePair<string, Object> kv in EngineHost.assets)
				if (Path.GetDirectoryName(kv.Key) == path.TrimEnd('/') && kv.Value is T t)
					list.Add(t);
			foreach (Object o in Files(path, null))
				if (o is T t)
					list.Add(t);
			return list.ToArray();
		}

		/// <summary>
		/// Only scene GameObjects and their components are searched; Unity also returns loaded
		/// assets such as textures and prefabs.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (Object o in Object.FindLive<Object>())
				if (type.IsInstanceOfType(o))
					list.Add(o);
			var array = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(array);
			return array;
		}

		/// <summary>
		/// Empty in this stub; Unity frees the asset's loaded data from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		// The assets made from the files in a Resources folder, all of them or those with the given name.
		static IEnumerable<Object> Files(string folder, string name)
		{
			string dir = Path.Combine(EngineHost.DataPath, "Resources", folder ?? "");
			if (!Directory.Exists(dir))
				yield break;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (name != null && !string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
					continue;
				Object o;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".xml":
					case ".txt":
					case ".json":
					case ".csv":
						o = new TextAsset(File.ReadAllText(file));
						break;
					case ".png":
					case ".jpg":
						var texture = new Texture2D(2, 2);
						texture.LoadImage(File.ReadAllBytes(file));
						o = texture;
						break;
					case ".wav":
						o = new AudioClip(WavLength(File.ReadAllBytes(file)));
						break;
					default:
						continue;
				}
				o.name = Path.GetFileNameWithoutExtension(file);
				yield return o;
			}
		}

		// Seconds of sound in a RIFF/WAVE file: the data chunk's size over the fmt chunk's byte rate.
		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 20 <= b.Length)
					byteRate = BitConverter.ToInt32(b, i + 16);
				else if (id == "data")
					return byteRate > 0 ? (float)Math.Min((uint)size, (uint)(b.Length - i - 8)) / byteRate : 0;
				i += 8 + size + (size & 1);
			}
			return 0;
		}
	}
}
