/*
 * A scene singleton that tracks every loaded InventoryObject and the subset the player currently
 * holds. Reinit gathers the items and subscribes to their selection and removal events. AddObject
 * and RemoveObject switch an item's active and visible flags, update the held list and raise
 * AddedObject or RemovedObject. At most one item stays selected, because ItemSelectionChanged
 * deselects the previous item when another is selected. Reinit must run before items are added,
 * removed or listed, since these read the list it builds.
 */
namespace EscapeEngine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public sealed class Inventory : MonoSingleton
    {

        #region Public events

        /// <summary>
        /// Raised at the end of AddObject, once the item is active, visible and in the held list.
        /// </summary>
        public event Action<InventoryObject> AddedObject;
        public event Action<InventoryObject> RemovedObject;

        #endregion


        #region Public properties

        public InventoryObject SelectedObject { get; private set; }

        /// <summary>
        /// Returns a copy, so callers cannot change the tracked list; null until Reinit has run, in
        /// which case ToArray throws.
        /// </summary>
        public InventoryObject[] InventoryObjects
        {
            get { return _inventoryObjects.ToArray(); }
        }

        public InventoryObject[] AddedInventoryObjects
        {
            get { return _addedInventoryObjects.ToArray(); }
        }

        /// <summary>
        /// InventoryObject sets this when it runs an add action; this class only stores it.
        /// </summary>
        public bool NeedSorting
        {
            get {return needSorting;}
            set {needSorting = value;} 
        }

        #endregion

        #region Private variables

        private List<InventoryObject> _inventoryObjects;
        private List<InventoryObject> _addedInventoryObjects = new List<InventoryObject>();

        private bool needSorting = false;

        #endregion

        #region Private methods
        private static Inventory m_Instance = null;

        /// <summary>
        /// Created on first access through InitSingleton, with Init run once; if creation fails it
        /// logs and returns null, and the next access tries again.
        /// </summary>
        public static Inventory Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (Inventory)InitSingleton(typeof(Inventory));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(Inventory).ToString());
                        return m_Instance;
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the tracked list from all loaded InventoryObjects, including inactive ones, and
        /// subscribes to each item's selection and removal events.
        /// </summary>
        public void Reinit()
        {
            _inventoryObjects = new List<InventoryObject>((InventoryObject[])Resources.FindObjectsOfTypeAll(typeof(InventoryObject)));
            foreach (InventoryObject obj in _inventoryObjects)
            {
                obj.SelectionChanged += ItemSelectionChanged;
                obj.Removing += ItemRemoving;
            }
        }

        /// <summary>
        /// Full once the number of held items reaches the cell count from AppSettings; e.g. 6 held
        /// items with 6 cells returns true.
        /// </summary>
        public bool IsInventoryFull()
        {
            int cellsInInventoryCount = ((AppSettings)SettingsSystem.ApplicationSettings.Get(typeof(AppSettings)))
                .GetCellsInInventoryCount();
            if (_addedInventoryObjects != null && _addedInventoryObjects.Count >= cellsInInventoryCount)
                return true;
            return false;
        }

        [SerializeField] GameObject fullInventoryMentor;

        public void ShowFullMentor()
        {
            if (fullInventoryMentor != null)
            {
                fullInventoryMentor.SetActive(true);
            }
        }

        /// <summary>
        /// Добавление объекта инвентаря
        /// </summary>
        /// <param name="inventoryObject">Объект инвентаря</param>
        public void AddObject(InventoryObject inventoryObject, GameObject tappedObject)
        {
            // Objects not in the tracked list are ignored; Equals(null) is true for a destroyed
            // Unity object, so a destroyed item is skipped without a log.
            int index = _inventoryObjects.IndexOf(inventoryObject);
            if (index == -1)
            {
                if (!inventoryObject.Equals(null))
                {
                    Debug.Log(string.Format("InventoryObject {0} not found", inventoryObject.gameObject.name));
                }
                return;
            }

            // Remembers the scene object that was tapped to collect this item;
            // GetSelectedObjectWithAddToInventoryAction returns it.
            selectedGameplayObjectForInventory = tappedObject;

            inventoryObject.IsActive = true;
            inventoryObject.IsVisible = true;

            // There is no duplicate check: adding the same item twice lists it twice and counts it
            // twice in IsInventoryFull.
            _addedInventoryObjects.Add(inventoryObject);

            if (this.AddedObject != null)
            {
                this.AddedObject(inventoryObject);
            }
        }

        /// <summary>
        /// Удаление объекта инвентаря
        /// </summary>
        /// <param name="inventoryObject">Объект инвентаря</param>
        public void RemoveObject(InventoryObject inventoryObject)
        {
            int index = _inventoryObjects.IndexOf(inventoryObject);
            if (index == -1)
            {
                if (!inventoryObject.Equals(null))
                {
                    Debug.Log(string.Format("InventoryObject {0} not found", inventoryObject.gameObject.name));
                }
                return;
            }


            inventoryObject.IsActive = false;
            inventoryObject.IsVisible = false;

            // List.Remove drops only the first occurrence.
            _addedInventoryObjects.Remove(inventoryObject);

            // Deselecting raises SelectionChanged, which clears SelectedObject through the handler
            // subscribed in Reinit.
            if (inventoryObject == SelectedObject)
            {
                SelectedObject.IsSelected = false;
            }

            if (this.RemovedObject != null)
            {
                this.RemovedObject(inventoryObject);
            }
        }

        public void ResetSelectedObject()
        {
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = false;
                SelectedObject = null;
            }
        }

        GameObject selectedGameplayObjectForInventory;

        public GameObject GetSelectedObjectWithAddToInventoryAction()
        {
            return selectedGameplayObjectForInventory;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// remove object notification
        /// </summary>
        /// <param name="obj">Object from inventory</param>
        private void ItemRemoving(InteractiveObject obj)
        {
            // RemoveObject runs while the item is still tracked, because it ignores untracked
            // items; only then is the item dropped from the tracked list.
            RemoveObject((InventoryObject)obj);
            _inventoryObjects.Remove((InventoryObject)obj);
        }

        /// <summary>
        /// Selection changed notificaion
        /// </summary>
        /// <param name="sender">Object that changed</param>
        /// <param name="isSelected">Is selected</param>
        private void ItemSelectionChanged(InventoryObject sender, bool isSelected)
        {
            // Selecting B while A is selected first sets A.IsSelected false, which re-enters this
            // handler with isSelected false; A is still SelectedObject, so it is cleared, and then
            // B becomes SelectedObject.
            if (isSelected)
            {
                if (SelectedObject != null)
                {
                    SelectedObject.IsSelected = false;
                }
                SelectedObject = sender;
            }
            else
            {
                if (sender == SelectedObject)
                {
                    SelectedObject = null;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from each tracked item so that items no longer call into a destroyed
        /// inventory.
        /// </summary>
        private void OnDestroy()
        {
            if (_inventoryObjects != null)
            {
                foreach (InventoryObject obj in _inventoryObjects)
                {
                    obj.SelectionChanged -= ItemSelectionChanged;
                    obj.Removing -= ItemRemoving;
                }
            }
        }

        #endregion
    }
} // namespace EscapeEngine
