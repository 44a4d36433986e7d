/*
 * Saves and restores one gameplay object's state (ID, grid position, rotation, flags and operation
 * IDs) as an XML file through XmlSerializer.
 */
using EscapeEngine.Math;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [XmlRoot("GameplayObjectSerialization")]
    public class GameplayObjectSerialization : IXmlSerialization
    {
        [XmlAttribute("ID")]
        public int ID;

        [XmlElement("position")]
        public Vector2i position = new Vector2i(0, 0);
       
        [XmlAttribute("rotation")]
        public int rotation;

        [XmlAttribute("isClicked")]
        public bool isClicked;
        [XmlAttribute("isActive")]
        public bool isActive;
        [XmlAttribute("isVisible")]
        public bool isVisible;

        [XmlArray("operationsIds")]
        public List<int> operationsIds = new List<int>(); 

        public void WriteFile(string path)
        {
            // The path must contain '/': the directory is everything before the last one, and a
            // path without it makes Substring throw.
            if (!Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
            {
                Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameplayObjectSerialization));
            // FileMode.Create overwrites an existing file.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                xmlSerializer.Serialize(fs, this);
            }
        }

        //Чтение с файла
        public void ReadFile(string path)
        {

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameplayObjectSerialization));
            // FileMode.Open throws if the file does not exist.
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                var loadedConfig = xmlSerializer.Deserialize(fs) as GameplayObjectSerialization;
                // An instance cannot replace itself, so each field is copied from the deserialized
                // one; a field added to the class must be copied here too.
                ID = loadedConfig.ID;

                position = loadedConfig.position;
                rotation = loadedConfig.rotation;

                isClicked = loadedConfig.isClicked;
                isActive = loadedConfig.isActive;
                isVisible = loadedConfig.isVisible;

                // The loaded list is taken by reference, not copied.
                operationsIds = loadedConfig.operationsIds;
            }
        }
    }
}
