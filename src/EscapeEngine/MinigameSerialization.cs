/*
 * Saves and loads a minigame's ID and played flag as an XML file. WriteFile creates the folder if
 * needed and overwrites the file with this object's fields as attributes; ReadFile deserializes a
 * fresh instance and copies both fields into this one, so callers keep their own reference.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EscapeEngine.Minigame;

namespace EscapeEngine
{
	/// <summary>
	/// Класс который отвечает за передачу состояния о мини-игре в файл и получение состояние по данному файлу, с которым мы можем работать.
	/// </summary>
	[XmlRootAttribute("MinigameSerialization")]
	public class MinigameSerialization : IXmlSerialization
	{
		/// <summary>
		/// ID мини-игры
		/// </summary>
		[XmlAttributeAttribute("ID")]
		public int ID;
		/// <summary>
		/// true, если сыграно. false, если иначе.
		/// </summary>
		[XmlAttributeAttribute("State")]
		public bool state;

		
		#region IXmlSerialization implementation
		/// <summary>
		/// Записать в файл по заданному пути
		/// </summary>
		/// <param name="path">пути</param>
		public void WriteFile(string path)
		{
			// The folder is the text before the last forward slash, so "Saves/Mini/3.xml" gives
			// "Saves/Mini"; a path with no forward slash makes Substring throw
			// ArgumentOutOfRangeException.
			if (!Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
			{
				Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
			}
			XmlSerializer serialiser = new XmlSerializer(typeof(MinigameSerialization));
			using (FileStream stream = new FileStream(path, FileMode.Create))
			{
				serialiser.Serialize(stream, this);
			}
		}

		/// <summary>
		/// Получить состояние об мини-игре по заданному пути
		/// </summary>
		/// <param name="path">путь</param>
		public void ReadFile(string path)
		{
			XmlSerializer serialiser = new XmlSerializer(typeof(MinigameSerialization));
			using (FileStream stream = new FileStream(path, FileMode.Open))
			{
				MinigameSerialization el = serialiser.Deserialize(stream) as MinigameSerialization;
				ID = el.ID;
				state = el.state;
			}
		}
		#endregion
	}
}
