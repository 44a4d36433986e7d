/*
 * Holds an item count and a list of collected item IDs and writes them as XML: an itemsCount
 * attribute on the root, then a CollectedIDs element with one ItemID element per ID. ReadXml reads
 * the same shape back and replaces the ID list.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.Schema;


namespace EscapeEngine
{
    [Serializable]
    [XmlRoot("Items")]
    public class ItemSettings : IXmlSerializable
    {

        /// <summary>
        /// Stored separately from the ID list; nothing here keeps it equal to the number of IDs.
        /// </summary>
        private int itemsCount;
        private List<int> itemIDList = new List<int>();

        public ItemSettings()
        {
        }

        public int ItemsCount
        {
            get { return itemsCount; }
            set { itemsCount = value; }
        }

        public bool Contains(int id)
        {
            return itemIDList.Contains(id);
        }

        /// <summary>
        /// Adds the ID only if it is absent, so IDs added through this method hold no duplicates.
        /// </summary>
        public void AddID(int id)
        {
            if (!Contains(id))
            {
                itemIDList.Add(id);
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // int.Parse throws if the attribute is missing or is not a number.
            itemsCount = int.Parse(reader.GetAttribute("itemsCount"));

            reader.ReadToFollowing("CollectedIDs");

            reader.ReadStartElement();
            itemIDList = new List<int>();
            XmlSerializer xs = new XmlSerializer(typeof(int), new XmlRootAttribute("ItemID"));
            // Each Deserialize call consumes one ItemID element, so the loop ends at the
            // CollectedIDs end tag, which ReadEndElement then consumes.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                itemIDList.Add((int)xs.Deserialize(reader));
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("itemsCount", itemsCount.ToString());

            writer.WriteStartElement("CollectedIDs");
            XmlSerializer xs = new XmlSerializer(typeof(int), new XmlRootAttribute("ItemID"));
            foreach (int id in itemIDList)
            {
                xs.Serialize(writer, id);
            }
            writer.WriteEndElement();
        }
    }

}
