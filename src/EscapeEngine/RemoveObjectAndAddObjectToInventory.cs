/*
 * Removes one interactive object and puts an inventory object into the Inventory in its place. The
 * action's animation and selection flags are copied onto the new object, and data[0] is passed as
 * the GameObject.
 */
using System;
using UnityEngine;
namespace EscapeEngine
{
    [Serializable]
    public class RemoveObjectAndAddObjectToInventory : GameplayAction
    {
        [SerializeField]
        public InteractiveObject RemoveObject;

        [SerializeField]
        public InventoryObject AddObject;

        [SerializeField]
        public bool selectWhenFinish;
        [SerializeField]
        public bool needAnimation = true;

        public override bool Invoke(object[] data)
        {
            // An unset or destroyed object on either side makes the action a no-op that still
            // reports true.
            if (RemoveObject == null || AddObject == null || RemoveObject.Equals(null) || AddObject.Equals(null))
            {
                return true;
            }

            Debug.Log(string.Format("ACTION! Remove {0} and add {1} to inventory: ", RemoveObject.ID.Name, AddObject.ID.Name));

            // The full-inventory check applies only when the removed object has a GameplayObject
            // component; otherwise the add goes ahead.
            if (RemoveObject.GetComponent<GameplayObject>() != null && Inventory.Instance.IsInventoryFull())
            {
                Inventory.Instance.ShowFullMentor();
                return false;
            }

            RemoveObject.Remove();

            AddObject.NeedAnimation = needAnimation;
            AddObject.selectWhenFinish = selectWhenFinish;

            if (AddObject.GetComponent<MoveHelper>() == null)
            {
                AddObject.gameObject.AddComponent<MoveHelper>();
            }

            var go = (GameObject)data[0];
            Inventory.Instance.AddObject(AddObject, go);
            return true;
        }
    }
}
