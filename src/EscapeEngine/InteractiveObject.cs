/*
 * Provides the base behaviour for clickable widgets. It owns an ordered list of
 * GameplayOperations, each pairing a trigger event with a GameplayAction, and runs them when a
 * subclass reports a click. The three ProcessOperations overloads cover a plain event, a click
 * with a held inventory item and a click with a selected gameplay object. Each overload invokes
 * matching operations in list order, stops at the first failing action, then removes the once-only
 * operations that ran. Activity and visibility are flags with change events, and
 * RemoveFinishedOperations trims the list back to a saved set of action IDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EscapeEngine;
using Utilities.GOID;

namespace EscapeEngine
{
    [RequireComponent(typeof(UIWidget))]
    public abstract class InteractiveObject : MonoBehaviour
    {
        protected Collider _colliderComponent;

        private UIWidget _widgetComponent;
        [HideInInspector]
        [SerializeField]
        private GOID _goid;
        /// <summary>
        /// Used only by the base IsActive; GameplayObject overrides IsActive to follow its collider
        /// instead.
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// Order matters, because operations run top to bottom and a failing action stops the rest.
        /// </summary>
        [SerializeField]
        private List<GameplayOperation> operationsList = new List<GameplayOperation>();

        public event Action<InteractiveObject, bool> IsActiveChanged;
        public event Action<InteractiveObject, bool> IsVisibleChanged;
        public event Action<InteractiveObject> Removing; 
        #region Properties

        public virtual Collider ColliderComponent
        {
            get { return _colliderComponent; }
        }

        public UIWidget WidgetComponent
        {
            get
            {
                if (_widgetComponent == null)
                {
                    _widgetComponent = gameObject.GetComponent<UIWidget>();
                }

                return _widgetComponent;
            }
        }

        /// <summary>
        /// Creates a GOID from the GameObject when none is stored or the stored one has no Name.
        /// Save file names are built from ID.ID.
        /// </summary>
        public GOID ID
        {
            get
            {
                if (_goid == null || String.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new GOID(gameObject);
                }


                return _goid;
            }
        }

        public virtual bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;

                    OnActiveChanged(value);
                }
            }
        }

        /// <summary>
        /// Visibility is the UIWidget's enabled flag, so hiding turns off the widget, not the
        /// GameObject.
        /// </summary>
        public bool IsVisible
        {
            get { return WidgetComponent.enabled; }
            set
            {
                if (WidgetComponent.enabled != value)
                {
                    WidgetComponent.enabled = value;

                    OnVisibleChanged(value);
                }
            }
        }

        protected void OnActiveChanged(bool isActive)
        {
            if (IsActiveChanged != null)
            {
                IsActiveChanged(this, isActive);
            }
        }

        protected void OnVisibleChanged(bool isVisible)
        {
            if (IsVisibleChanged != null)
            {
                IsVisibleChanged(this, isVisible);
            }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns a copy, so callers can't change the list through it.
        /// </summary>
        public GameplayOperation[] OperationsList
        {
            get { return operationsList.ToArray(); }
        }

        public virtual void OnClick()
        {
        }

        /// <summary>
        /// Method for processing GameEvents and GameOperations 
        /// </summary>
        protected void ProcessOperations(GameplayEvent gameplayEvent)
        {
            // Starts past the end, so when no action fails, the cleanup pass covers every
            // operation.
            int failedIndex = operationsList.Count;

            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation op = operationsList[i];

                // A SimpleClick also triggers AnyClick operations; every other event matches only
                // its own operations.
                if (op.GameEvent == gameplayEvent || (gameplayEvent == GameplayEvent.SimpleClick && op.GameEvent == GameplayEvent.AnyClick))
                {
                    if (InvokeGameplayAction(op.GameAction) == false)
                    {
                        failedIndex = i;
                        break;
                    }
                }
            }

            // Walks backwards so RemoveAt doesn't shift entries not yet visited. Example with [A
            // once, B, C once], all matching: A runs, B fails, failedIndex is 1, and only A is
            // removed, while C neither runs nor is removed.
            for (int j = failedIndex - 1; j >= 0; j--)
            {
                GameplayOperation op = operationsList[j];


                if (op.GameEvent == gameplayEvent || (gameplayEvent == GameplayEvent.SimpleClick && op.GameEvent == GameplayEvent.AnyClick))
                {
                    if (op.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Method for processing GameEvents and GameOperations 
        /// </summary>
        protected bool ProcessOperations(InventoryObject selectedInventoryObject)
        {
            int failedIndex = operationsList.Count;

            bool eventWorked = false;

            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation op = operationsList[i];

                // Only an operation holding this exact item sets eventWorked; AnyClick operations
                // also run but don't count as a match.
                if (op.GameEvent == GameplayEvent.ClickWithInventoryObject)
                {
                    if (op.HoldingInventoryObject == selectedInventoryObject)
                    {
                        eventWorked = true;
                        if (InvokeGameplayAction(op.GameAction) == false)
                        {
                            failedIndex = i;
                            break;
                        }
                    }
                }
                else if (op.GameEvent == GameplayEvent.AnyClick)
                {
                    if (InvokeGameplayAction(op.GameAction) == false)
                    {
                        failedIndex = i;
                        break;
                    }
                }
            }

            for (int j = failedIndex - 1; j >= 0; j--)
            {
                GameplayOperation op = operationsList[j];


                if ((op.GameEvent == GameplayEvent.ClickWithInventoryObject && op.HoldingInventoryObject == selectedInventoryObject)
                    || op.GameEvent == GameplayEvent.AnyClick)
                {
                    if (op.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(j);
                    }
                }
            }

            // On an InventoryObject, the held item is deselected, and this item becomes selected
            // only when nothing matched. Equals(null) skips objects that are already destroyed.
            if (this is InventoryObject)
            {
                if (selectedInventoryObject.Equals(null) == false)
                {
                    selectedInventoryObject.IsSelected = false;
                }

                if (this.Equals(null) == false && eventWorked == false)
                {
                    (this as InventoryObject).IsSelected = true;
                }
            }

            return eventWorked;
        }

        /// <summary>
        /// Method for processing GameEvents and GameOperations 
        /// </summary>
        protected bool ProcessOperations(GameplayObject selectedGameplayObject)
        {
            int failedIndex = operationsList.Count;

            bool eventWorked = false;

            for (int i = 0; i < operationsList.Count; i++)
            {
                GameplayOperation op = operationsList[i];

                if (op.GameEvent == GameplayEvent.ClickWithGameplayObject)
                {
                    // A null HoldingGameplayObject matches any selected object.
                    if (op.HoldingGameplayObject == selectedGameplayObject || op.HoldingGameplayObject == null)
                    {
                        eventWorked = true;
                        if (InvokeGameplayAction(op.GameAction) == false)
                        {
                            failedIndex = i;
                            break;
                        }
                    }
                }
                else if (op.GameEvent == GameplayEvent.AnyClick)
                {
                    if (InvokeGameplayAction(op.GameAction) == false)
                    {
                        failedIndex = i;
                        break;
                    }
                }
            }

            for (int j = failedIndex - 1; j >= 0; j--)
            {
                GameplayOperation op = operationsList[j];


                if ((op.GameEvent == GameplayEvent.ClickWithGameplayObject && (op.HoldingGameplayObject == selectedGameplayObject || op.HoldingGameplayObject == null))
                    || op.GameEvent == GameplayEvent.AnyClick)
                {
                    if (op.IsOnlyOnce)
                    {
                        operationsList.RemoveAt(j);
                    }
                }
            }

            // The previous selection is cleared, and this object is selected only when nothing
            // matched and it is not the object that was already selected. Clicking the selected
            // object therefore just deselects it.
            if (this is GameplayObject)
            {
                if (selectedGameplayObject.Equals(null) == false)
                {
                    selectedGameplayObject.IsSelected = false;
                }

                if (this.Equals(null) == false && eventWorked == false && selectedGameplayObject != this)
                {
                    (this as GameplayObject).IsSelected = true;
                }
            }

            return eventWorked;
        }

        /// <summary>
        /// GameplayObject overrides this to pass arguments to the actions that need them.
        /// </summary>
        virtual protected bool InvokeGameplayAction(GameplayAction gameAction)
        {
            return gameAction.Invoke();
        }

        virtual protected bool InvokeGameplayAction(GameplayAction gameAction, object[] data)
        {
            return gameAction.Invoke(data);
        }

        /// <summary>
        /// One action ID per operation, in list order; this is the list that save files store.
        /// </summary>
        public List<int> GetOperationsIDs()
        {
            List<int> result = new List<int>();

            for (int i = 0; i < operationsList.Count; i++)
            {
                result.Add(operationsList[i].GameAction.ID.ID);
            }

            return result;
        }

        /// <summary>
        /// Keeps only the operations whose action ID appears in IDs, so an empty list removes them
        /// all.
        /// </summary>
        protected void RemoveFinishedOperations(List<int> IDs)
        {
            List<GameplayOperation> opToDelete = new List<GameplayOperation>();
            for (int i = 0; i < operationsList.Count; i++)
            {
                if (IDs.Contains(operationsList[i].GameAction.ID.ID) == false)
                {
                    opToDelete.Add(operationsList[i]);
                }
            }

            while(opToDelete.Count > 0)
            {
                operationsList.Remove(opToDelete[0]);
                opToDelete.RemoveAt(0);
            }
        }
        #endregion //Methods

        /// <summary>
        /// Removing fires before Destroy, so listeners still receive the live object.
        /// </summary>
        public void Remove()
        {
            if (gameObject.Equals(null) == false)
            {
                OnRemoving();
                Destroy(gameObject);
            }
        }

        public void ActivateObject()
        {
            IsActive = true;
        }

        public void DeactivateObject()
        {
            IsActive = false;
        }

        public void ShowObject()
        {
            IsVisible = true;
        }

        public void HideObject()
        {
            IsVisible = false;
        }

        private void OnRemoving()
        {
            if (Removing != null)
            {
                Removing(this);
            }
        }
    }
}
