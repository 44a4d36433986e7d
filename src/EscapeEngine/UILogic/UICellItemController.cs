/*
 * Controls one inventory cell: its sprite, its collider size, the object it holds and its visual
 * state. PutObjectInCell either animates the object from an activating object into the cell, or
 * places it at once. When animating, the cell stays locked until the MoveHelper calls UnlockCell.
 * Both paths end in the full or selected state and then run the optional callback. A cell counts
 * as full only when its state is full, selected or locked and it still references an object.
 */
using UnityEngine;
using System;

namespace EscapeEngine.UILogic
{
    public class UICellItemController : MonoBehaviour
    {
        public enum CellVisualState
        {
            cell_start,
            cell_empty,
            cell_full,
            cell_selected,
            cell_lock
        }

        [SerializeField]
        private UISprite cellSprite;

        /// <summary>
        /// The state starts at cell_start, so the first change to cell_empty in InitCell is not
        /// skipped by the no-change check in SetCellState.
        /// </summary>
        private CellVisualState currentCellState;
        private InventoryObject inventoryObjectInCell;
        private int objectInCellID;
        /// <summary>
        /// This callback is kept for the animated path, where it runs in UnlockCell after the move
        /// ends.
        /// </summary>
        private Action callbackPutObjectInInventory;

        public void InitCell (int width, int height)
        {
            SetCellState (CellVisualState.cell_empty);
            Vector2 boxSize = Vector2.zero;
            boxSize.x = width;
            boxSize.y = height;

            SetCellSize (width, height);
            // The collider matches the visual size so clicks land anywhere on the cell; a
            // BoxCollider must be present.
            GetComponent<BoxCollider> ().size = boxSize;
        }

        public void PutObjectInCell (InventoryObject item, GameObject activatingObject, float moveTime, Action callbackHandler = null)
        {
            if (IsCellFull ()) {
                Debug.Log ("Cell is full, can't add new object");
                return;
            }

            callbackPutObjectInInventory = callbackHandler;
            // The object is stored before the animation starts, so the cell already counts as full
            // while it is locked.
            inventoryObjectInCell = item;

            MoveHelper moveScript = item.GetComponent<MoveHelper> ();
            // The object is animated only when it asks for animation, has a MoveHelper and has a
            // start object; otherwise it jumps straight into the cell.
            if (item.NeedAnimation && moveScript != null && activatingObject != null) {
                moveScript.StartMoveAnimation (activatingObject.transform.position, gameObject.transform.position, moveTime, UnlockCell);
                SetCellState (CellVisualState.cell_lock);
            } else {
                item.transform.position = gameObject.transform.position;
                SetCellState (CellVisualState.cell_full);
                // selectWhenFinish marks the object as selected and shows the selected sprite
                // instead of the full one.
                if (item.selectWhenFinish) {
                    item.IsSelected = true;
                    SetCellState (CellVisualState.cell_selected);
                }

                if (callbackHandler != null) {
                    callbackHandler ();
                }
            }
        }

        private void UnlockCell ()
        {			
            SetCellState (CellVisualState.cell_full);
            if (inventoryObjectInCell.selectWhenFinish) {
                inventoryObjectInCell.IsSelected = true;
                SetCellState (CellVisualState.cell_selected);
            }

            if (callbackPutObjectInInventory != null) {
                callbackPutObjectInInventory ();
            }
        }
		
        public void UnlockCellIfNotObjects ()
        {
            // Any cell with no object is reset to empty, whatever its current state.
            if (inventoryObjectInCell == null || object.ReferenceEquals (inventoryObjectInCell, null)) {
                SetCellState (CellVisualState.cell_empty);
            }
        }

        public InventoryObject GetObjectFromCell ()
        {
            return inventoryObjectInCell;
        }

        public void RemoveInventoryObjectInformation ()
        {
            inventoryObjectInCell = null;
            SetCellState (CellVisualState.cell_empty);
        }

        public void SetCellState (CellVisualState cellState)
        {
            // Setting the same state again changes nothing, including the sprite.
            if (currentCellState == cellState) {
                return;
            }
			
            currentCellState = cellState;

            switch (currentCellState) {
            case CellVisualState.cell_empty:             
                cellSprite.spriteName = "cell_empty";
                break;
            case CellVisualState.cell_full:
                cellSprite.spriteName = "cell_full";
                break;
            case CellVisualState.cell_selected:
                cellSprite.spriteName = "cell_selected";
                break;
            // A locked cell looks empty while its object is still moving in.
            case CellVisualState.cell_lock:
                cellSprite.spriteName = "cell_empty";
                break;
            default:
                Debug.Log ("Incorrect cell visual state");
                break;
            }
			
        }

        public void SetCellSize (int width, int height)
        {
            cellSprite.width = width;
            cellSprite.height = height;
        }

        public CellVisualState GetCellState ()
        {
            return currentCellState;
        }

        public bool IsCellFull ()
        {
            // The state alone is not enough: a cell whose object reference was cleared counts as
            // free even if its state still says full.
            if (currentCellState == CellVisualState.cell_full || currentCellState == CellVisualState.cell_selected || currentCellState == CellVisualState.cell_lock) {
                if (inventoryObjectInCell != null) {
                    return true;
                }
            }
            return false;
        }

        void OnClick ()
        {
            // Clicks are ignored on empty cells and during the move animation; otherwise they are
            // forwarded to the object.
            if (inventoryObjectInCell == null || currentCellState == CellVisualState.cell_lock) {
                return;
            }
			
            inventoryObjectInCell.OnClick ();					
        }




    }
}
