/*
 * Builds the inventory cells at runtime. It instantiates cellCount copies of a prefab under this
 * object, sizes each one from the background panel and the available space, and stacks them
 * downward below the top caption. Their controllers are returned in top-to-bottom order. Anchors
 * and widgets are refreshed first so that the measured sizes are current.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
    public class InventoryCellBuilder : MonoBehaviour
    {
        [SerializeField]
        private int cellCount = 6;
        [SerializeField]
        private int cellWidthBgOffset = 4;
        /// <summary>
        /// This vertical space is shared among all cells; each cell's height is cellActiveSpace
        /// divided by cellCount, plus one.
        /// </summary>
        [SerializeField]
        private float cellActiveSpace = 540;
        [SerializeField]
        private UISprite backgroundPanel;
        [SerializeField]
        private UILabel topCaption;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private int cellDYOffset;
        [SerializeField]
        private float startDYspace;
        /// <summary>
        /// Caps the cell width however wide the background panel is.
        /// </summary>
        private const int maxCellWidth = 110;
        private float scaleFactor;

        public List<UICellItemController> BuildCellsUIAndGetList ()
        {
            List<UICellItemController> resultList = new List<UICellItemController> ();

            backgroundPanel.GetComponent<UISprite> ().UpdateAnchors ();
            backgroundPanel.GetComponent<UISprite> ().Update ();
            topCaption.Update ();

            // Scales the starting gap with panel height: a panel 640 high gives a factor of 1, and
            // one 320 high gives 0.5.
            scaleFactor = backgroundPanel.height / 640f;

            // The first cell starts below the caption's lower edge plus the scaled gap, centred
            // horizontally.
            Vector3 currentPosition = topCaption.transform.localPosition + Vector3.down * (topCaption.height / 2 + startDYspace * scaleFactor);
            currentPosition.x = 0;
            for (int i = 0; i < cellCount; i++) {
                GameObject cellObject = Instantiate (cellPrefab);
                cellObject.transform.parent = gameObject.transform;
                cellObject.transform.localScale = cellPrefab.transform.localScale;
                cellObject.transform.localRotation = cellPrefab.transform.localRotation;

                // For example, a panel 120 wide with an offset of 4 gives 112, which the next
                // check clamps to 110.
                cellObject.GetComponent<UISprite> ().width = backgroundPanel.width - cellWidthBgOffset * 2;
                UISprite cell = cellObject.GetComponent<UISprite> ();
                if (cell.width > maxCellWidth) {
                    cell.width = maxCellWidth;
                }

                // With the defaults, 540 / 6 = 90, so each cell is 91 high.
                cell.height = 1 + (int)(cellActiveSpace / cellCount);
                // Cell i is centred half a height below the start plus i steps of height plus
                // cellDYOffset. With a height of 91 and an offset of 0, cell 2 sits 45 + 182 = 227
                // units down.
                cellObject.transform.localPosition = currentPosition + Vector3.down * (cell.height / 2 + i * (cell.height + cellDYOffset));

                cellObject.GetComponent<UICellItemController> ().InitCell (cell.width, cell.height);
                resultList.Add (cellObject.GetComponent<UICellItemController> ());
            }

            return resultList;
        }
    }
}
