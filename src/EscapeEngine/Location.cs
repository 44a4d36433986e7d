/*
 * Base component for a game location on an NGUI panel. Init collects the GameplayObjects that are
 * direct children and subscribes to their selection and removal events, keeping at most one of
 * them as SelectedObject. Activation and deactivation only toggle the GameObject here, and
 * GameLocation overrides them. Removal events unsubscribe the object, clear it from the selection
 * and drop it from the list. OnDestroy unsubscribes whatever is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EscapeEngine
{
    [RequireComponent(typeof(UIPanel))]
    public class Location : MonoBehaviour
    {
        private UIPanel panel
        {
            get
            {
                // Fetched lazily and cached on first use.
                if (_panel == null)
                {
                    _panel = GetComponent<UIPanel>();
                }
                return _panel;
            }
        }

        public Utilities.GOID.GOID ID
        {
            get
            {
                // A new GOID is built from the GameObject when none is stored or its name is
                // empty.
                if (_goid == null || String.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new Utilities.GOID.GOID(gameObject);
                }
                return _goid;
            }
        }
		
        public bool IsRoot
        {
            get { return _isRoot; }
        }

        public bool IsLast
        {
            get { return _isLast; }
        }

        public GameplayObject SelectedObject
        {
            get;
            private set;
        }

        public virtual void Init()
        {
            // Must run before selection tracking works; until then the list is null.
            _gameplayObjects = new List<GameplayObject>(GetLocationGameplayObjects());

            foreach (var curGameplayObj in _gameplayObjects)
            {
                curGameplayObj.SelectionChanged += ItemSelectionChanged;
                curGameplayObj.Removing += ItemRemoving;
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set
            {
                // SetActive is only called when the state actually changes.
                if (gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }
        /// <summary>
        /// Укажите TRUE, чтоб создать поп-ап локацию.
        /// Это значит, что при активации такой локации, нижние локации в иерархии локаций будут отключены.
        /// В случае, если указать FALSE, нижние и верхниче локации будут работать в паралелльном режиме.
        /// </summary>
        public bool IsPopup
        {
            get { return _isPopup; }
            set { return; }
        }



        /// <summary>
        /// Действия при активации локации
        /// </summary>
        public virtual void ActivateLocation()
        {
            IsActive = true;
        }

        /// <summary>
        /// Действия при закрытии/уходе с локации.
        /// Метод, который задает деактивацию текущей локации может исходить
        /// 1. от метода parent локации (из глобальной карты или другой локации)
        /// 2. от Minigames engine или прочих способов указать, что необходимо уйти из локации
        /// </summary>
        public virtual void DeactivateLocation()
        {
            IsActive = false;
        }
        /// <summary>
        /// Удаление игрового объекта из локации
        /// </summary>
        public void RemoveObject(GameplayObject gameplayObject)
        {
            // Throws for an object the location never collected or has already dropped.
            int index = _gameplayObjects.IndexOf(gameplayObject);
            if (index == -1) throw new IndexOutOfRangeException(string.Format("GameplayObject {0} not found", gameplayObject.ID.ToString()));
            gameplayObject.SelectionChanged -= ItemSelectionChanged;
            gameplayObject.Removing -= ItemRemoving;

            // Clearing the selection here means the location never keeps a removed object
            // selected.
            if (gameplayObject == SelectedObject)
            {
                SelectedObject.IsSelected = false;
                SelectedObject = null;
            }
        }

        /// <summary>
        /// Reset selecte object
        /// </summary>
        public void ResetSelectedObject()
        {
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = false;
                SelectedObject = null;
            }
        }

        private void ItemRemoving(InteractiveObject obj)
        {
            // RemoveObject does not touch the list, so the object is dropped from it here
            // afterwards.
            RemoveObject((GameplayObject)obj);
            _gameplayObjects.Remove((GameplayObject)obj);
        }
        /// <summary>
        /// Выделение объекта
        /// </summary>
        private void ItemSelectionChanged(GameplayObject sender, bool isSelected)
        {
            // Keeps a single selection: selecting one object deselects the previous one, and
            // deselecting clears the field only if the sender is the current selection.
            if (isSelected)
            {
                if (SelectedObject != null)
                {
                    SelectedObject.IsSelected = false;
                }
                SelectedObject = sender;
            }
            else if (sender == SelectedObject)
            {
                SelectedObject = null;
            }
            
        }
        #region Unity Methods
        private void OnDestroy()
        {
            // The list is null when Init never ran.
            if (_gameplayObjects != null)
            {
                foreach (GameplayObject curGameplayObject in _gameplayObjects)
                {
                    curGameplayObject.SelectionChanged -= ItemSelectionChanged;
                    curGameplayObject.Removing -= ItemRemoving;
                }
            }
        }
        #endregion

        public GameplayObject[] GetLocationGameplayObjects()
        {
            // Passing true includes inactive children. The backward loop then drops anything not
            // directly parented to this transform, since RemoveAt from the end does not shift
            // indices still to be visited.
            var list = new List<GameplayObject>(GetComponentsInChildren<GameplayObject>(true));

            var transform = this.transform;
            for (int objIndex = list.Count - 1; objIndex >= 0; objIndex--)
                if (list[objIndex].transform.parent != transform)
                    list.RemoveAt(objIndex);

            return list.ToArray();
        }

        protected void InvokeGameplayAction(EscapeEngine.GameplayAction gameAction)
        {
            gameAction.Invoke();
        }
        protected void InvokeGameplayAction(EscapeEngine.GameplayAction gameAction, params System.Object[] data)
        {
            gameAction.Invoke(data);
        }


        /// <summary>
        /// Serialized but hidden in the Inspector; read through ID, which rebuilds it when empty.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private Utilities.GOID.GOID _goid;
        /// <summary>
        /// Exposed read-only through IsRoot and IsLast.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private bool _isRoot;
        [SerializeField]
        [HideInInspector]
        private bool _isLast;

        /// <summary>
        /// Stored value behind IsPopup; GameLocation reads it to decide whether to deactivate child
        /// minigames.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private bool _isPopup;

        private UIPanel _panel;

        private List<GameplayObject> _gameplayObjects;
    }
}
