/*
 * Checks whether a component's transform can be reordered among its siblings. A transform that is
 * still at index 0 after being sent to the end position is treated as a prefab.
 */
using UnityEngine;

namespace Extensions
{
    public static class GameObjectExt
    {
        public static bool IsPrefab(UnityEngine.Component component)
        {
            // The temporary object is placed under the same parent so the transform always has at
            // least one sibling; without it, a lone child would stay at index 0 and be
            // misreported.
            GameObject dummyParent = new GameObject();
            Transform currentTransform = component.transform;
            try
            {
                dummyParent.transform.parent = currentTransform.parent;
                int siblingIndex = currentTransform.GetSiblingIndex();
                // move the child object to some sibling position that doesn't exist
                currentTransform.SetSiblingIndex(int.MaxValue);
                if (currentTransform.GetSiblingIndex() == 0)
                {
                    return true;
                }
                else
                {
                    // Puts the transform back at its original index, so a placed object ends with
                    // its sibling order unchanged.
                    currentTransform.SetSiblingIndex(siblingIndex);
                    return false;
                }
            }
            finally
            {
                // Runs on both return paths, so the temporary object is always removed.
                GameObject.DestroyImmediate(dummyParent);
            }
        }
    }
}
