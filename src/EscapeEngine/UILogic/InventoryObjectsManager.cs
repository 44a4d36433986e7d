/*
 * Keeps the on-screen inventory cells in step with an Inventory component. Awake subscribes to the
 * inventory's add and remove events, and Start builds the cells and replays the objects already
 * held. Each placed object's SelectionChanged event is tracked so its cell can show the selected
 * state. Removing an object empties its cell and, 0.1 seconds later, may shift the objects below
 * upward to close the gap. cellList is the shared state, and its order is the visual top-to-bottom
 * order from the cell builder.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
    public class InventoryObjectsManager : MonoBehaviour
    {
        [SerializeField]
        private Inventory _inventory;
        [SerializeField]
        private InventoryCellBuilder _cellBuilder;

        /// <summary>
        /// This list stays null until Start builds it, and it stays null if no builder is assigned;
        /// while it is null, additions are ignored.
        /// </summary>
        private List<UICellItemController> cellList;

        void Awake ()
        {
            // Subscribes in Awake so events are caught early. An add that arrives before the cells
            // exist is skipped because IsEmptyCellInList returns false, and Start's replay of
            // AddedInventoryObjects places it later.
            _inventory.AddedObject += AddedObjectToInventory;
            _inventory.RemovedObject += RemovedObjectFromInventory;
        }

        // Use this for initialization
        void Start ()
        {
            if (_cellBuilder != null) {
                cellList = _cellBuilder.BuildCellsUIAndGetList ();
            }

            for (int i = 0; i < _inventory.AddedInventoryObjects.Length; i++) {
                AddedObjectToInventory (_inventory.AddedInventoryObjects [i]);
            }
        }

        void AddedObjectToInventory (InventoryObject item)
        {
            Debug.Log ("add object to visual inventory");

            // An object is added only when a free cell exists and the object is not already shown,
            // so a repeated add event does nothing.
            if (IsEmptyCellInList () && !IsObjectInList (item)) {
                int emptyCellIndex = GetFirstEmptyCellIndex ();

                float animationTime = 0;
                // With NeedSorting set, the in-inventory animation time is used and the cells are
                // compacted once the object lands. Otherwise the to-inventory time is used and no
                // callback runs.
                if (_inventory.NeedSorting) {
                    animationTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get (typeof(AppSettings))).GetAnimationInInventoryTime ();
                    cellList [emptyCellIndex].PutObjectInCell (item, _inventory.GetSelectedObjectWithAddToInventoryAction (), animationTime, SortInventoryObjects);
                } else {
                    animationTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get (typeof(AppSettings))).GetAnimationToInventoryTime ();
                    cellList [emptyCellIndex].PutObjectInCell (item, _inventory.GetSelectedObjectWithAddToInventoryAction (), animationTime, null);
                }
									   					
                // This subscription is paired with the unsubscribe calls in
                // RemovedObjectFromInventory and OnDestroy.
                item.SelectionChanged += SelectObjectInInventory;
            }
        }

        void RemovedObjectFromInventory (InventoryObject item)
        {						
            int cellIndex = GetCellIndexWithCurrentObject (item);
            if (cellIndex >= 0) {
                item.SelectionChanged -= SelectObjectInInventory;
                // The object is hidden before the cell forgets it, because GetObjectFromCell
                // returns null afterwards.
                cellList [cellIndex].GetObjectFromCell ().IsVisible = false;
                cellList [cellIndex].RemoveInventoryObjectInformation ();
                cellList [cellIndex].SetCellState (UICellItemController.CellVisualState.cell_empty);
            }
            // The check is deferred by method name, and it runs even when the object was not found
            // in any cell.
            Invoke ("CheckSorting", 0.1f);
        }

        void CheckSorting ()
        {
            // Compacts only when NeedSorting is off; when it is on, sorting happens through the
            // add callback instead.
            if (_inventory.NeedSorting == false) {
                SortInventoryObjects ();
            }
        }

        void SelectObjectInInventory (InventoryObject item, bool isSelected)
        {
            int cellIndex = GetCellIndexWithCurrentObject (item);
            if (cellIndex < 0) {
                Debug.Log ("Incorrent cell index");
                return;
            }

            if (isSelected) {
                cellList [cellIndex].SetCellState (UICellItemController.CellVisualState.cell_selected);
            } else {
                // On deselection, a cell that still holds its object goes back to full; otherwise
                // it is cleared to empty.
                if (cellList [cellIndex].IsCellFull ()) {
                    cellList [cellIndex].SetCellState (UICellItemController.CellVisualState.cell_full);
                } else {
                    cellList [cellIndex].RemoveInventoryObjectInformation ();
                    cellList [cellIndex].SetCellState (UICellItemController.CellVisualState.cell_empty);
                }
            }
        }

        void OnDestroy ()
        {						
            _inventory.AddedObject -= AddedObjectToInventory;
            _inventory.RemovedObject -= RemovedObjectFromInventory;

            if (cellList != null) {
                // Selection handlers are removed for objects still in cells before the list is
                // cleared.
                foreach (UICellItemController cell in cellList) {
                    if (cell.GetObjectFromCell () != null) {
                        cell.GetObjectFromCell ().SelectionChanged -= SelectObjectInInventory;
                    }
                }
                cellList.Clear ();
            }
        }

        #region inventory sorting

        private bool IsEmptyCellInList ()
        {
            if (cellList == null || cellList.Count == 0) {
                return false;
            }

            for (int i = 0; i < cellList.Count; i++) {
                if (!cellList [i].IsCellFull ()) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns -1 when every cell is full; callers check IsEmptyCellInList before calling this.
        /// </summary>
        public int GetFirstEmptyCellIndex ()
        {			
            for (int i = 0; i < cellList.Count; i++) {
                if (!cellList [i].IsCellFull ()) {
                    return i;
                }
            }

            Debug.Log ("Empty cell was not founded");
            return -1;
        }

        void Update ()
        {
            // Releasing the Space key triggers a compaction.
            if (Input.GetKeyUp (KeyCode.Space)) {
                SortInventoryObjects ();
            }
        }

        public void SortInventoryObjects ()
        {			
            Debug.Log ("SORT");
            int cellCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get (typeof(AppSettings))).GetCellsInInventoryCount ();
            int itemCount = _inventory.AddedInventoryObjects.Length;
            // Returns early when there are no items, when the items fill or exceed the configured
            // cell count, or when no cell is free.
            if (itemCount == 0 || itemCount >= cellCount || !IsEmptyCellInList ()) {
                return;
            }
            int emptyCellIndex = GetFirstEmptyCellIndex ();

            // If the first empty cell is the last one, there is nothing below it to shift.
            if (emptyCellIndex >= cellList.Count - 1) {
                return;
            }

            // Each cell after the first gap moves up one step if the cell above it is empty. For
            // example, [A, empty, B, C] becomes [A, B, C, empty]. An object moves at most one cell
            // per call, so [A, empty, empty, B] only becomes [A, empty, B, empty].
            for (int i = emptyCellIndex + 1; i < cellList.Count; i++) {
                if (i != cellList.Count - 1) {
                    MoveCellItemUp (i);
                } else {
                    MoveCellItemUp (i, true);
                }
            }					
        }

        public void MoveCellItemUp (int cellIndex, bool lastIndex = false)
        {			
            // Skips the top cell, any cell whose upper neighbour is occupied, and any cell that is
            // empty.
            if (cellIndex == 0 || cellList [cellIndex - 1].IsCellFull () || !cellList [cellIndex].IsCellFull ()) {
                return;
            }
			
            InventoryObject item = cellList [cellIndex].GetObjectFromCell ();
            if (item == null) {
                return;
            }
            cellList [cellIndex].RemoveInventoryObjectInformation ();
            cellList [cellIndex].SetCellState (UICellItemController.CellVisualState.cell_empty);
            float animationTime = ((AppSettings)SettingsSystem.ApplicationSettings.Get (typeof(AppSettings))).GetAnimationInInventoryTime ();
            if (!lastIndex) {
                // The source cell's game object is the start point of the move animation.
                cellList [cellIndex - 1].PutObjectInCell (item, cellList [cellIndex].gameObject, animationTime, null);
            } else {
                // Only a move out of the last cell passes CleanEmpty, and that callback runs only
                // if this move actually happens.
                cellList [cellIndex - 1].PutObjectInCell (item, cellList [cellIndex].gameObject, animationTime, CleanEmpty);
            }			
        }

        /// <summary>
        /// Resets every cell that no longer holds an object to the empty state.
        /// </summary>
        private void CleanEmpty ()
        {
            for (int i = 0; i < cellList.Count; i++) {
                cellList [i].UnlockCellIfNotObjects ();
            }
        }

        #endregion

        private bool IsObjectInList (InventoryObject item)
        {
            if (cellList == null || cellList.Count == 0) {
                return false;
            }

            for (int i = 0; i < cellList.Count; i++) {
                if (cellList [i].GetObjectFromCell () == item) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns -1 when the object is not in any cell, and callers check for a negative index.
        /// Objects are compared by reference.
        /// </summary>
        public int GetCellIndexWithCurrentObject (InventoryObject item)
        {
            for (int i = 0; i < cellList.Count; i++) {
                if (cellList [i].GetObjectFromCell () == item) {
                    return i;
                }
            }

            Debug.Log ("Object not found in cell list");
            return -1;
        }
    }
}
