/*
 * Holds app settings read as XML attributes, all kept as strings and parsed only when a getter is
 * called, so a malformed or missing value throws at that call rather than at load.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [System.Serializable]
    public class AppSettings
    {
        [XmlAttribute("cellsInInventory")]
        public string cellsInInventory;

        [XmlAttribute("animationToInventoryTime")]
        public string animationToInventoryTime;

        [XmlAttribute("animationInInventoryTime")]
        public string animationInInventoryTime;

        [XmlAttribute("specialSignAnimationTime")]
        public string specialSignAnimationTime;

        [XmlAttribute("bundleVersion")]
        public string bundleVersion;

        [XmlAttribute("internalGameNumber")]
        public string internalGameNumber;

        public int GetCellsInInventoryCount()
        {
            // Parses with the current culture; null or non-numeric text throws.
            return int.Parse(cellsInInventory);
        }

        public float GetAnimationToInventoryTime()
        {
            // Invariant culture makes "0.35" parse the same on devices whose locale uses a decimal
            // comma.
            return float.Parse(animationToInventoryTime, CultureInfo.InvariantCulture);
        }

        public float GetAnimationInInventoryTime()
        {
            return float.Parse(animationInInventoryTime, CultureInfo.InvariantCulture);
        }

        public float GetSpecialSignAnimationTime()
        {
            return float.Parse(specialSignAnimationTime, CultureInfo.InvariantCulture);
        }
    }
}
