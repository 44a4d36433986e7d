/*
 * An inventory item that feeds clicks into gameplay operations and reports selection changes to
 * Inventory through SelectionChanged. A click while another item is selected runs the operations
 * for that selected item. Otherwise it runs the simple-click operations, then the first-click or
 * later-click ones, and selects this item. Save writes the clicked, active and visible flags to an
 * XML file named after the object's ID, and Restore reads them back. Add-to-inventory actions get
 * this GameObject as their data argument.
 */
namespace EscapeEngine
{
    using UnityEngine;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Awake also runs in the editor, so the widget resize applies to scenes in edit mode.
    /// </summary>
    [ExecuteInEditMode]
    
    public class InventoryObject : InteractiveObject,ISerializableObject
    {
        #region Fields

        private bool _isSelected;
        public bool selectWhenFinish;

        //Флаг, указывающий был ли кликнут данны объект
        private bool _isClicked;

        #endregion

        #region Events

        public event Action<InventoryObject, bool> SelectionChanged;

        #endregion

        #region Serialization fields

        private bool needAnimation = true;

        /// <summary>
        /// When on, Awake forces the UIWidget to 75 by 75.
        /// </summary>
        [SerializeField]
        private bool AutoSizeScale = true;

        #endregion

        #region Properties

        /// <summary>
        /// Raises SelectionChanged only on a real change, so setting the same value twice notifies
        /// once.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnSelectedChanged(value);
                }
            }
        }

        public bool NeedAnimation
        {
            get
            {
                return needAnimation;
            }

            set
            {
                needAnimation = value;
            }
        }

        #endregion

        #region Private methods

        void Awake()
        {
            if (AutoSizeScale)
            {
                // Requires a UIWidget on the object; without one sp is null and the assignments
                // throw.
                UIWidget sp = GetComponent<UIWidget>();

                sp.width = 75;
                sp.height = 75;
            }
        }

        /// <summary>
        /// Handler for click event
        /// </summary>
        public override void OnClick()
        {
            //The InventoryObject does not known anything about other InventoryObject
            //We are must get the another InventoryObject from Inventory.
            var selectedInventoryObject = Inventory.Instance.SelectedObject;
            if (selectedInventoryObject != null && !(selectedInventoryObject.Equals(null)))
            {
                // With an item already selected, the click goes to the operations for that item,
                // and the click events below do not fire.
                ProcessOperations(selectedInventoryObject);

                if (selectedInventoryObject != null && !selectedInventoryObject.Equals(null))
                {
                    // Clicking the selected item itself deselects it.
                    if (selectedInventoryObject == this)
                    {
                        selectedInventoryObject.IsSelected = false;
                    }
                }

                return;
            }

            // A plain click produces two passes: SimpleClick every time, then FirstClick on the
            // first click or NotFirstClick after it; the clicked flag is saved and restored.
            GameplayEvent gameplayEvent = GameplayEvent.SimpleClick;

            ProcessOperations(gameplayEvent);

            //Выьираем проекцию события
            if (_isClicked)
            {
                gameplayEvent = GameplayEvent.NotFirstClick;
            }
            else
            {
                _isClicked = true;
                gameplayEvent = GameplayEvent.FirstClick;
            }
            ProcessOperations(gameplayEvent);

            // Unity's null check is false once this object has been destroyed, so a destroyed item
            // is not selected.
            if (this != null)
            {
                IsSelected = true;
            }
        }


        /// <summary>
        /// State change notification for API users
        /// </summary>
        /// <param name="isSelected">New state - is selected</param>
        private void OnSelectedChanged(bool isSelected)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, isSelected);
            }
        }

        /// <summary>
        /// Сохранить состояние данного объекта
        /// </summary>
        public void Save()
        {
            // The file is SavedData/InventoryObjects/IO<id>.xml under the persistent data path,
            // using the number from GOID; e.g. ID 12 gives IO12.xml.
            InventoryObjectSerialization settings = new InventoryObjectSerialization();
            settings.ID = ID.ID;
            settings.isClicked = _isClicked;
            settings.isActive = IsActive;
            settings.isVisible = IsVisible;

            string filename = Path.Combine (Application.persistentDataPath, "SavedData/InventoryObjects/" + "IO" + ID.ID + ".xml");
            settings.WriteFile (filename);
        }

        /// <summary>
        /// Восстановить состояние объекта
        /// </summary>
        public void Restore(IXmlSerialization settings)
        {
            // The cast throws unless settings is an InventoryObjectSerialization.
            InventoryObjectSerialization inventoryObjectSerialization = (InventoryObjectSerialization)settings;
            _isClicked = inventoryObjectSerialization.isClicked;
            IsActive = inventoryObjectSerialization.isActive;
            IsVisible = inventoryObjectSerialization.isVisible;
        }

        /// <summary>
        /// Add-to-inventory actions receive this GameObject as data.
        /// RemoveObjectAndAddObjectToInventory sets NeedSorting to true, and AddObjectToInventory
        /// sets it to false. The type match is exact, so subclasses of these actions take the plain
        /// path.
        /// </summary>
        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            var t = gameAction.GetType();
            if (t == typeof(AddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = false;
                return base.InvokeGameplayAction(gameAction, new object[] { gameObject });
            }
            if (t == typeof(RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = true;
                return base.InvokeGameplayAction(gameAction, new object[] { gameObject });
            }

            return base.InvokeGameplayAction(gameAction);
        }

        #endregion
    }
} // namespace EscapeEngine
