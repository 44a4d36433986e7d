/*
 * Saves and restores an inventory object's ID and its click, active and visible flags as an XML
 * file, in the same way as the gameplay object serializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [XmlRoot("InventoryObjectSerialization")]
    public class InventoryObjectSerialization : IXmlSerialization
    {
        [XmlAttribute("ID")]
        public int ID;

        [XmlAttribute("isClicked")]
        public bool isClicked;
        [XmlAttribute("isActive")]
        public bool isActive;
        [XmlAttribute("isVisible")]
        public bool isVisible;

        public void WriteFile(string path)
        {
            // Requires a '/' in the path; the folder before the last one is created when missing.
            if (!Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
            {
                Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventoryObjectSerialization));
            // Create mode overwrites any earlier file.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                xmlSerializer.Serialize(fs, this);
            }
        }

        //Чтение с файла
        public void ReadFile(string path)
        {

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(InventoryObjectSerialization));
            // Opening throws when the file is absent.
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                var loadedConfig = xmlSerializer.Deserialize(fs) as InventoryObjectSerialization;
                // Fields are copied one by one from the deserialized instance onto this one.
                ID = loadedConfig.ID;

                isClicked = loadedConfig.isClicked;
                isActive = loadedConfig.isActive;
                isVisible = loadedConfig.isVisible;
            }
        }
        

    }
}
