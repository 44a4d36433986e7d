/*
 * Component that runs in both edit and play mode and stores a serialized, hidden GOID for its
 * GameObject, building a new one on read when none exists or its Name is empty.
 */
using UnityEngine;

namespace Utilities.GOID
{
    [ExecuteInEditMode]
    public class GOIDComponent : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        GOID _goid;
        public GOID ID
        {
            get
            {
                if (this._goid == null || string.IsNullOrEmpty(this._goid.Name))
                {
                    this._goid = new GOID(this.gameObject);
                }
                return this._goid;
            }
        }
    }
}
