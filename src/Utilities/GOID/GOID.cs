/*
 * A serializable identifier for a GameplayAction asset or a scene GameObject, made of a type
 * prefix and a numeric ID from UniqueGOIDManager. Each constructor sets the prefix from the kind
 * of object and queries the manager for it. Name joins the prefix with the object's name, and ID
 * asks the manager again on every read. GameplayAction.ID creates a new one when its stored GOID
 * has an empty Name.
 */
namespace Utilities.GOID
{
    using System;
    using EscapeEngine;
    using EscapeEngine.Minigame;
    using UnityEngine;

    [Serializable]
    public class GOID
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        private string _prefix;
        [SerializeField]
        private GameObject _go;
        [SerializeField]
        private GameplayAction _ga;


        public GOID(GameplayAction ga)
        {
            _ga = ga;
            _prefix = "[GameplayAction] ";
            UniqueGOIDManager.Instance.GetObjectID(_ga);
        }


        /// <summary>
        /// The prefix comes from the first component found in this order: GameplayObject,
        /// InventoryObject, Minigame, Location, TouchTonnelObject. Having all of the first three
        /// throws, but any two of them are accepted and the earlier one wins. Having none of the
        /// five throws NotImplementedException.
        /// </summary>
        public GOID(GameObject go)
        {
            _go = go;
            var gameplay = go.GetComponent<GameplayObject>();
            var inventory = go.GetComponent<InventoryObject>();
            var minigame = go.GetComponent<Minigame>();
            var location = go.GetComponent<Location>();
            var touchTonnel = go.GetComponent<TouchTonnelObject>();

            if (gameplay != null && inventory != null && minigame != null)
            {
                throw new NotSupportedException(
                    "Components GameplayObject, InventoryObject and Minigame in one GameObject are not supported");
            }else 
            if (gameplay != null)
            {
                _prefix = "[Gameplay] ";
            }
            else
                if (inventory != null)
                {
                    _prefix = "[Inventory] ";
                }else
                    if (minigame != null)
                    {
                        _prefix = "[Minigame] ";
                    }else
                        if (location != null)
                        {
                            _prefix = "[Location] ";
                        }
                        else if (touchTonnel != null)
                        {
                            _prefix = "[TouchTonnel] ";
                        }
                        else
                        {
                            throw new NotImplementedException("Component GameplayObject, InventoryObject or Minigame in GameObject are not implemented");
                        }

            UniqueGOIDManager.Instance.GetObjectID(_go);
        }

        /// <summary>
        /// _go takes precedence over _ga; the result is empty when neither is set, which
        /// GameplayAction.ID treats as needing a new GOID.
        /// </summary>
        public string Name
        {
            get
            {
                if (_go != null)
                {
                    return _prefix + _go.name;
                }

                if (_ga != null)
                {
                    return _prefix + _ga;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns -1 when neither object is set; otherwise it returns the manager's current value
        /// rather than a stored one.
        /// </summary>
        public int ID
        {
            get
            {
                if (_go != null)
                {
                    return UniqueGOIDManager.Instance.GetObjectID(_go);
                }

                if (_ga != null)
                {
                    return UniqueGOIDManager.Instance.GetObjectID(_ga);
                }

                return -1;
            }
        }

        public override string ToString()
        {
            // E.g. a GameObject named Key with ID 3 gives "[Gameplay] Key, ID: 3".
            return string.Format("{0}, ID: {1}", Name, ID);
        }
    }
} // namespace Utilities.GOID
