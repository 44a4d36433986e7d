/*
 * Exposes inspector-set flags and target objects for a location's left and right transition
 * buttons. Flags and targets are independent: a target is returned even when its flag is false,
 * and checking the flag is left to the caller.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class LocationTransitionController : MonoBehaviour
    {
        [SerializeField]
        private bool useLeftButton;
        [SerializeField]
        private GameObject leftButtonTransition;
        [SerializeField]
        private bool useRightButton;
        [SerializeField]
        private GameObject rightButtonTransition;

        #region Public methods

        public bool IsLeftButtonUsed()
        {
            return useLeftButton;
        }

        public bool IsRightButtonUsed()
        {
            return useRightButton;
        }

        public GameObject GetLeftButtonTransition()
        {
            return leftButtonTransition;
        }

        public GameObject GetRightButtonTransition()
        {
            return rightButtonTransition;
        }

        #endregion

    }
}
