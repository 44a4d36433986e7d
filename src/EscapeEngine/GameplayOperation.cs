/*
 * A serializable record set in the inspector that pairs a gameplay event with the action to run
 * for it, a one-time flag, and the inventory or gameplay object involved. Its values come only
 * from serialized fields and are exposed through read-only getters.
 */
namespace EscapeEngine
{
    using System;
    using UnityEngine;

    [Serializable]
    public class GameplayOperation
    {
        //GameplayOperation and all these data declare in inspector

        [SerializeField]
        private bool onlyOnce = false;

        [SerializeField]
        private GameplayEvent gameEvent = null;

        [SerializeField]
        private GameplayAction gameAction = null;

        /// <summary>
        /// Left null when the operation involves no such object; this class adds no logic around
        /// these values.
        /// </summary>
        [SerializeField]
        private InventoryObject holdingInventoryObject = null;

        [SerializeField]
        private GameplayObject holdingGameplayObject = null;

        public GameplayEvent GameEvent
        {
            get { return gameEvent; }
        }

        public GameplayAction GameAction
        {
            get { return gameAction; }
        }

        public bool IsOnlyOnce
        {
            get { return onlyOnce; }
        }

        public InventoryObject HoldingInventoryObject
        {
            get { return holdingInventoryObject; }
        }

        public GameplayObject HoldingGameplayObject
        {
            get { return holdingGameplayObject; }
        }
    } // GameplayOperation
} // namespace EscapeEngine
