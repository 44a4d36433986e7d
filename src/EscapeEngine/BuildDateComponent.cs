/*
 * Draws the build date in the top-left corner of the screen when application settings enable it,
 * and defines an XML-serializable list of walkthrough link strings. The component fetches its
 * BuildDate settings once in Awake, removes itself when Show is false, and otherwise has OnGUI
 * draw the stored Date with a white, size-20 style. WalkthroughLinks stores each link as its own
 * WalkthroughLink child element.
 */
using UnityEngine;
using System;
using EscapeEngine;

internal class BuildDateComponent : MonoBehaviour
{
	BuildDate _buildDate;
	GUIStyle _style;
	// Use this for initialization
	void Awake()
	{
		_buildDate = SettingsSystem.ApplicationSettings.Get(typeof(BuildDate)) as BuildDate;
		if (!_buildDate.Show)
			Destroy(this);
		// The style is built once here because OnGUI can run several times per frame.
		_style = new GUIStyle();
		_style.fontSize = 20;
		_style.normal.textColor = Color.white;
	}

	void OnGUI()
	{
		GUI.Label(new Rect(20, 20, 200, 80),
			_buildDate.Date,
			_style);
	}
}

namespace EscapeEngine
{
	/// <summary>
	///Класс для задания walkthrough ссылки на каждый уровень игры.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlRootAttribute("WalkthroughLinks")]
	public class WalkthroughLinks : System.Xml.Serialization.IXmlSerializable
	{
		public System.Collections.Generic.List<string> Links;

		// Built once: a serializer with its own root is not cached by the runtime.
		static readonly System.Xml.Serialization.XmlSerializer linkSerializer = new System.Xml.Serialization.XmlSerializer(typeof(string), new System.Xml.Serialization.XmlRootAttribute("WalkthroughLink"));

		// Метод,возвращающий схему XSD для типа данного класса
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// метод,конструирующий тип из полученного XML
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			// An empty list is written as a self-closing element, which has no end tag to read.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			Links = new System.Collections.Generic.List<string>();
			if (isEmpty)
				return;
			// Deserializes one WalkthroughLink child per pass until the closing tag of the
			// wrapping element.
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				Links.Add((string)linkSerializer.Deserialize(reader));
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Метод,конструирующий XML,представляющий данные экземпляра (строковый)
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			foreach (var link in Links)
				linkSerializer.Serialize(writer, link);
		}
	}
}
