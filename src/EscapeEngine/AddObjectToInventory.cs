/*
 * Adds a configured inventory object to the Inventory singleton. Nothing happens when no object is
 * set, and a full inventory shows its message and returns false. Otherwise the action's flags are
 * copied onto the object before it is added with the GameObject from data[0].
 */
using UnityEngine;

namespace EscapeEngine
{
    [System.Serializable]
    public class AddObjectToInventory : GameplayAction
    {
        [SerializeField]
        public InventoryObject ActionObject;

        [SerializeField]
        public bool selectWhenFinish;
        [SerializeField]
        public bool needAnimation = true;

        public override bool Invoke(object[] data)
        {
            if (ActionObject == null || ActionObject.Equals(null))
            {
                return true;
            }

            Debug.Log("ACTION! Add object to inventory: " + ActionObject.ID.Name);

            if (Inventory.Instance.IsInventoryFull())
            {
                Inventory.Instance.ShowFullMentor();
                return false;
            }

            ActionObject.NeedAnimation = needAnimation;
            ActionObject.selectWhenFinish = selectWhenFinish;

            // Gives the object a MoveHelper when it has none, before the inventory receives it.
            if (ActionObject.GetComponent<MoveHelper>() == null)
            {
                ActionObject.gameObject.AddComponent<MoveHelper>();
            }

            var go = (GameObject)data[0];
            Inventory.Instance.AddObject(ActionObject, go);
            return true;
        }
    }
}
