/*
 * Get serves each type from a cache, so all callers share one object and a file is read at most
 * once per type. Set replaces the cached object and rewrites its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

// Reads and writes settings objects as XML files, falling back to the bundled defaults in Resources

namespace SettingsSystem
{
	public class Settings
	{
		private string _name;
		private string _path;
		private Dictionary<Type, string> _files;
		private Dictionary<Type, object> _cache = new Dictionary<Type, object>();

		public Settings(string name, string path, Dictionary<Type, string> files)
		{
			_name = name;
			_path = path;
			_files = files;
		}

		public object Get(Type type)
		{
			object data;

			if (_cache.TryGetValue(type, out data))
			{
				return data;
			}

			XmlSerializer serializer = new XmlSerializer(type);
			// A type missing from the files map throws KeyNotFoundException before any file is
			// read.
			string file = Path.Combine(_path, _files[type] + ".xml");

			if (File.Exists(file))
			{
				using (StreamReader reader = new StreamReader(file))
				{
					data = serializer.Deserialize(reader);
				}
			}
			else
			{
				// The resource path is name/file with no extension, as Resources.Load expects.
				TextAsset asset = (TextAsset)Resources.Load(_name + "/" + _files[type]);
				data = serializer.Deserialize(new StringReader(asset.text));
			}

			_cache[type] = data;
			return data;
		}

		public void Set(object data)
		{
			Set(data, false);
		}

		public void Set(object data, bool isDefault)
		{
			Type type = data.GetType();
			// With isDefault set, writes into the project's Resources/name folder, which Get's
			// fallback loads from, instead of the user folder.
			string folder = isDefault ? Path.Combine(Application.dataPath, "Resources", _name) : _path;

			_cache[type] = data;
			Directory.CreateDirectory(folder);

			using (StreamWriter writer = new StreamWriter(Path.Combine(folder, _files[type] + ".xml")))
			{
				new XmlSerializer(type).Serialize(writer, data);
			}
		}
	}
}
