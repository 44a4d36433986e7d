/*
 * Shows the collected item count on this object's label. The count is set once in Start and then
 * updated on every onItemsCountChanged event until the object is destroyed.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class UIItemsCountCaptionController : MonoBehaviour
    {

        private GameManager manager;

        public UIItemsCountCaptionController ()
        {
        }

        void Start ()
        {
            updateText (GameManager.Instance.CollectedItemsCount);

            GameManager.Instance.onItemsCountChanged += updateText;
            // The manager is stored so OnDestroy unsubscribes only when Start has actually
            // subscribed.
            manager = GameManager.Instance;
        }

        private void updateText (int count)
        {
            gameObject.GetComponent<UILabel> ().text = count.ToString ();
        }

        void OnDestroy ()
        {
            if (manager != null) {
                manager.onItemsCountChanged -= updateText;
            }
        }
    }
}
