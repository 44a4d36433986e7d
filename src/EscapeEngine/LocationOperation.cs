/*
 * Pairs a location event with the gameplay action to run on it, plus a flag that makes
 * GameLocation remove the pairing after its first run.
 */
using EscapeEngine;
using UnityEngine;
using System;
using EscapeEngine.Minigame;

namespace EscapeEngine
{
    [Serializable]
    public class LocationOperation
    {
        [SerializeField]
        private bool onlyOnce;
        [SerializeField]
        private LocationEvent locationEvent;
        [SerializeField]
        private GameplayAction locationAction;

        public LocationEvent LocationEvent { get { return locationEvent; } }
        public GameplayAction LocationAction { get { return locationAction; } }
        public bool IsOnlyOnce { get { return onlyOnce; } }
    }
}
