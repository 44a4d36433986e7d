/*
 * Player preference record for XML serialization: the flags and the last rate level are written as
 * lowercase attributes, and the purchasable item list as child elements. AudioManager updates the
 * two mute flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [Serializable]
    public class UserPrefs
    {
        [XmlAttribute("mutemusic")]
        public bool MuteMusic;
        [XmlAttribute("mutesfx")]
        public bool MuteSFX;
        [XmlAttribute("isadenable")]
        public bool IsAdEnable;
        [XmlAttribute("wasrate")]
        public bool WasRate;
        [XmlAttribute("lastratelevel")]
        public int LastRateLevel;
        public List<PurchasableItem> purchasableItems = new List<PurchasableItem>();
    }
}
