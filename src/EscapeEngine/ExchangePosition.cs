/*
 * Swaps the positions of two gameplay objects, taken from data[0] and data[1] unless the action
 * has its own objects set, which take precedence.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;

namespace EscapeEngine
{
    [Serializable]
    public class ExchangePosition : GameplayAction 
    {
        [SerializeField]
        public GameplayObject ActionObject1;
        [SerializeField]
        public GameplayObject ActionObject2;

        #region Public Methods
        public override bool Invoke(System.Object[] data)
        {
            // data must hold at least two entries even when both fields are set, since both
            // entries are read before the overrides.
            GameplayObject obj1 = (GameplayObject) data[0];
            GameplayObject obj2 = (GameplayObject) data[1];

            if (ActionObject1 != null)
            {
                obj1 = ActionObject1;
            }

            if (ActionObject2 != null)
            {
                obj2 = ActionObject2;
            }

            // Returns false without swapping if either object is missing or destroyed.
            if (obj1 == null || obj2 == null || obj1.Equals(null) || obj2.Equals(null))
            {
                return false;
            }

            Debug.Log(string.Format("ACTION! ExchangePosition: {0} <-> {1}", obj1.gameObject.name, obj2.gameObject.name));
            obj1.ExchangePosition(obj2);
            return true;
        }
    }
        #endregion
}
