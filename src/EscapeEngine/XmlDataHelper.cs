/*
 * Helpers for loading XML from Resources text assets and for fetching elements that must occur
 * exactly once.
 */
using System.Xml;
using UnityEngine;

namespace EscapeEngine
{
	public static class XmlDataHelper
	{
		public static XmlDocument GenerateAndLoadXmlDocument(string resourcePath)
		{
			XmlDocument document = new XmlDocument();
			// A missing resource makes Resources.Load return null, so reading .text throws.
			document.LoadXml(((TextAsset)Resources.Load(resourcePath)).text);
			return document;
		}

		public static XmlNode FindUniqueTag(XmlDocument document, string name)
		{
			XmlNodeList nodes = document.GetElementsByTagName(name);

			// Matches anywhere in the document count, nested ones included, so a tag that is
			// absent or repeated throws.
			if (nodes.Count != 1)
			{
				throw new XmlException(string.Format("Expected one <{0}>, found {1}", name, nodes.Count));
			}

			return nodes[0];
		}

		/// <summary>
		/// Looks only at direct element children. A second match always throws; no match throws
		/// unless optional is set, in which case it returns null.
		/// </summary>
		public static XmlNode FindUniqueTagInChild(XmlNode parent, string name, bool optional)
		{
			XmlNode found = null;

			foreach (XmlNode child in parent.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element || child.Name != name)
				{
					continue;
				}

				if (found != null)
				{
					throw new XmlException(string.Format("More than one <{0}> in <{1}>", name, parent.Name));
				}

				found = child;
			}

			if (found == null && !optional)
			{
				throw new XmlException(string.Format("No <{0}> in <{1}>", name, parent.Name));
			}

			return found;
		}
	}
}
