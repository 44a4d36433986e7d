/*
 * Handles a clickable scene object that belongs to the nearest parent Location, keeps a whole-unit
 * 2D local position and a z rotation, and reports moves, turns and selection through events. A
 * click runs the inherited operation list first against the held inventory item, then against the
 * location's selected object; with neither, it fires SimpleClick and then FirstClick or
 * NotFirstClick. When no operation matched and no object was selected, the click toggles this
 * object's own selection. Awake snaps the pose to whole units and takes the snapshot that Reset
 * restores, while Save, SaveSavedState and Restore carry the same fields through an XML file.
 * Update turns a playing Animation into position and rotation events, as chosen by three notify
 * flags.
 */
using System;
using System.IO;
using UnityEngine;
using EscapeEngine;
using EscapeEngine.EventArgs;
using EscapeEngine.Math;
using EscapeEngine.Minigame;
using Utilities;

namespace EscapeEngine
{
    [ExecuteInEditMode]
    public class GameplayObject : InteractiveObject, IResettable, ISerializableObject
    {
        #region Save data

        /// <summary>
        /// Snapshot of pose, flags, operation IDs and node links, taken in Awake or on demand by
        /// Reset and SaveSavedState; Reset loads it back and SaveSavedState writes it to disk.
        /// </summary>
        GameplayObjectSavedState _savedState;

        #endregion //Save data

        #region Init

        /// <summary>
        /// Nearest Location up the hierarchy, found in Awake. OnClick and the ExchangePosition
        /// action read its SelectedObject without a null check, so a clicked object must sit under
        /// a Location.
        /// </summary>
        private Location _myLocation;

        public Location MyLocation
        {
            get { return _myLocation; }
        }

        #endregion // Init

        #region Events

        public delegate void OnGameplayObjectClick(GameplayObject go);

        /// <summary>
        /// Raised at the start of OnClick, before any operation runs or the selection changes.
        /// </summary>
        public event OnGameplayObjectClick OnGameplayObjectClickEvent;

        /// <summary>
        /// Both events carry the new value first and the old value second; positions are local and
        /// in whole units.
        /// </summary>
        public event Action<GameplayObject, PositionChangedArgs> PositionChanged;
        public event Action<GameplayObject, RotationChangedArgs> RotationChanged;
        public event Action<GameplayObject, bool> SelectionChanged;

        #endregion // Events

        #region Properties

        /// <summary>
        /// Overwritten in Awake. It is true only when a child has an OnSelectEffect, and the
        /// IsSelected setter ignores every change while it is false.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private bool _isSelectable;

        private bool _isSelected;

        /// <summary>
        /// Setting a new value raises SelectionChanged. Setting the current value, or any value on
        /// a non-selectable object, does nothing.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelectable == true && _isSelected != value)
                {
                    _isSelected = value;

                    OnSelectedChanged(value);
                }
            }
        }

        /// <summary>
        /// Looks the Collider up lazily and, when the object has none, asks NGUITools to add one
        /// for the widget, so merely reading this property can add a component.
        /// </summary>
        public override Collider ColliderComponent
        {
            get
            {
                if (_colliderComponent == null)
                {
                    _colliderComponent = gameObject.GetComponent<Collider>();

                    if (_colliderComponent == null)
                    {
                        NGUITools.AddWidgetCollider(gameObject);
                        _colliderComponent = gameObject.GetComponent<Collider>();
                    }
                }

                return _colliderComponent;
            }
        }

        /// <summary>
        /// Activity here is the collider's enabled flag, not the base class field. The getter only
        /// looks the collider up and reports false when there is none; unlike ColliderComponent, it
        /// never adds one.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                if (_colliderComponent == null)
                {
                    _colliderComponent = gameObject.GetComponent<Collider>();

                    return _colliderComponent == null ? false : ColliderComponent.enabled;
                }

                return ColliderComponent.enabled;
            }
            // Turning on an object that has no collider creates one through ColliderComponent.
            // Turning off such an object returns quietly, without raising IsActiveChanged.
            set
            {
                if (_colliderComponent == null)
                {
                    if (value == true)
                    {
                        // Read only for its side effect of finding or adding the collider.
                        Collider c = ColliderComponent;
                    }
                    else
                    {
                        _colliderComponent = gameObject.GetComponent<Collider>();

                        if (_colliderComponent == null)
                        {
                            return;
                        }
                    }
                }

                // The drag, rotate and look-at components follow the collider's enabled flag, so a
                // deactivated object also stops being dragged or turned. The event fires only on a
                // real change.
                if (ColliderComponent.enabled != value)
                {
                    ColliderComponent.enabled = value;

                    if (HasDragComponent)
                    {
                        gameObject.GetComponent<DragComponent>().enabled = value;
                    }

                    if (HasRotateComponent)
                    {
                        gameObject.GetComponent<RotateComponent>().enabled = value;
                    }

                    if (HasLookAtComponent)
                    {
                        gameObject.GetComponent<LookAtComponent>().enabled = value;
                    }

                    OnActiveChanged(value);
                }
            }
        }

        /// <summary>
        /// These flags choose when Update turns a playing Animation into PositionChanged and
        /// RotationChanged events: every frame, only when playback starts, or only when it stops.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public bool AnimationNotifyEveryFrame;
        [SerializeField]
        [HideInInspector]
        public bool AnimationNotifyOnBeginFrame;
        [HideInInspector]
        [SerializeField]
        public bool AnimationNotifyOnEndFrame;
        /// <summary>
        /// True from the Update that first sees the animation playing until the Update that sees it
        /// stopped.
        /// </summary>
        private bool _animationIsPlaying;

        public bool AnimationIsPlaying
        {
            get { return _animationIsPlaying; }
        }

        /// <summary>
        /// Pose last reported from Update. Each animation-driven event compares against it and then
        /// replaces it.
        /// </summary>
        private EscapeEngine.Math.Vector2i _oldPosition;
        private int _oldRotation;

        /// <summary>
        /// Each of these queries looks the component up afresh; the setters ignore the value they
        /// are given.
        /// </summary>
        public bool HasDragComponent
        {
            get
            {
                return
                    gameObject.GetComponent<DragComponent>() != null;
            }
            set { }
        }

        public bool HasNodeDragComponent
        {
            get
            {
                return
                    gameObject.GetComponent<NodeDragComponent>() != null;
            }
            set { }
        }

        public bool HasRotateComponent
        {
            get
            {
                return
                    gameObject.GetComponent<RotateComponent>() != null;
            }
            set
            { }
        }

        /// <summary>
        /// When false, Awake still routes the pose through Position and Rotation, so the events
        /// fire, but afterwards it puts the exact fractional transform back.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private bool _correctGameplayObjectPositionAndRotation = true;

        public bool CorrectGameplayObjectPositionAndRotation
        {
            get
            {
                return this._correctGameplayObjectPositionAndRotation;
            }
            set
            {
                this._correctGameplayObjectPositionAndRotation = value;
            }
        }

        public bool HasLookAtComponent
        {
            get
            {
                return
                    gameObject.GetComponent<LookAtComponent>() != null;
            }
            set { }
        }

        /// <summary>
        /// The getter also refreshes the cached _animation that Update reads. The setter records
        /// the requested value in _hasAnimationComponent and either adds an Animation with
        /// automatic play switched off or destroys the existing one.
        /// </summary>
        public bool HasAnimationComponent
        {
            get
            {
                _animation = gameObject.GetComponent<Animation>();
                return _animation != null;
            }
            set
            {
                _hasAnimationComponent = value;
                if (value == true && HasAnimationComponent == false)
                {
                    _animation = gameObject.AddComponent<Animation>();
                    GetComponent<Animation>().playAutomatically = false;
                }
                else if (value == false && HasAnimationComponent == true)
                {
                    Destroy(gameObject.GetComponent<Animation>());
                }
            }
        }

        private bool _hasAnimationComponent;

        /// <summary>
        /// Logs the AnimationEvent it receives and changes no state.
        /// </summary>
        public void AnimationEnded(AnimationEvent animEvent)
        {
            Debug.Log(animEvent);
        }

        #endregion Properties

        #region Logick

        public override void OnClick()
        {
            if (OnGameplayObjectClickEvent != null)
            {
                OnGameplayObjectClickEvent(this);
            }


            // Set when a click with an item or object matched an operation. When both are held,
            // the object pass runs second and overwrites the inventory result.
            bool eventWorked = false;

            InventoryObject invObj = Inventory.Instance.SelectedObject;

            if (invObj != null)
            {
                eventWorked = ProcessOperations(invObj);
            }

            GameplayObject gameObj = _myLocation.SelectedObject;

            if (gameObj != null)
            {
                eventWorked = ProcessOperations(gameObj);
            }

            // With nothing held, SimpleClick runs first, which also triggers AnyClick operations,
            // and then exactly one of FirstClick or NotFirstClick runs. _isClicked is saved and
            // restored, so the first-click state survives a reload.
            if (invObj == null && gameObj == null)
            {
                GameplayEvent ev = GameplayEvent.SimpleClick;
                ProcessOperations(ev);
                if (_isClicked)
                {
                    ev = GameplayEvent.NotFirstClick;

                }
                else
                {
                    _isClicked = true;
                    ev = GameplayEvent.FirstClick;
                }   
                ProcessOperations(ev);
            }

            // Equals(null) is true for a destroyed UnityEngine object, so the toggle is skipped
            // once this object is gone. The toggle also needs no matched operation and no selected
            // object; when an object is selected, the GameplayObject overload of ProcessOperations
            // sets the selection instead.
            if (this.Equals(null) == false && eventWorked == false && gameObj == null)
            {
                IsSelected = !IsSelected;
            }
            
        }

        /// <summary>
        /// Swaps world positions with another object. The other object moves through GlobalPosition
        /// and raises its own event, while this one assigns transform.position directly and raises
        /// its event by hand with local positions. Two objects already at the same world position
        /// are left alone and no events fire.
        /// </summary>
        public void ExchangePosition(GameplayObject gameplayObject)
        {
            if (transform.position != gameplayObject.transform.position)
            {
                UnityEngine.Vector3 oldPosition = transform.position;

                UnityEngine.Vector3 oldLocalPosition = transform.localPosition;

                transform.position = gameplayObject.transform.position;

                gameplayObject.GlobalPosition = oldPosition;

                OnPositionChanged(transform.localPosition, oldLocalPosition);
            }
        }

        /// <summary>
        /// Возвращает локальную позицию объекта
        /// </summary>
        public EscapeEngine.Math.Vector2i Position
        {
            get { return transform.localPosition; }
            // Only x and y are written and the current local z is kept; the event fires only when
            // the position actually differs.
            set
            {
                if (transform.localPosition != value)
                {
                    EscapeEngine.Math.Vector2i oldPosition = transform.localPosition;

                    transform.localPosition = new UnityEngine.Vector3(value.x, value.y, transform.localPosition.z);

                    OnPositionChanged(value, oldPosition);
                }
            }
        }

        /// <summary>
        /// World-space setter. The event still reports local positions, and the old one is read
        /// through Position before the move.
        /// </summary>
        public UnityEngine.Vector3 GlobalPosition
        {
            get { return transform.position; }
            set
            {
                if (transform.position != value)
                {
                    EscapeEngine.Math.Vector2i oldPosition = Position;
                    transform.position = value;

                    OnPositionChanged(transform.localPosition, oldPosition);
                }
            }
        }

        int _rotation;

        /// <summary>
        /// Z rotation in whole degrees, folded into (-180, 180]. eulerAngles gives 0 up to 360, so
        /// 270 reads as -90 while 180 stays 180. The int cast drops fractions, so 45.8 becomes 45
        /// and 359.9 becomes -1.
        /// </summary>
        public int Rotation
        {
            get
            {
                _rotation = (int)transform.localRotation.eulerAngles.z;
                _rotation = _rotation > 180 ? _rotation - 360 : _rotation;

                return _rotation;
            }
            set
            {
                if (Rotation != value)
                {
                    // The Rotation getter in the condition has just refreshed _rotation, so this
                    // holds the angle from before the change.
                    int oldRotation = _rotation;
                    UnityEngine.Vector3 v = transform.localRotation.eulerAngles;
                    v.z = value;

                    transform.localRotation = UnityEngine.Quaternion.Euler(v);
                    // Re-read from the transform so the event gets the same folded value the
                    // getter would return; for example, setting 270 reports -90.
                    _rotation = (int)transform.localRotation.eulerAngles.z;
                    _rotation = _rotation > 180 ? _rotation - 360 : _rotation;

                    OnRotationChanged(_rotation, oldRotation);
                }
            }
        }

        /// <summary>
        /// Child OnSelectEffect found in Awake; its presence alone makes the object selectable.
        /// </summary>
        private OnSelectEffect _effect;

        private UnityEngine.Transform _transform;

        void Awake()
        {
            // Cached first, because the correction below reads _transform.
            _transform = transform;
            _colliderComponent = gameObject.GetComponent<Collider>();

            // The pose is snapped before anything records it, so the old pose, the Reset snapshot
            // and later events all start from the corrected values.
            CorrectGameplayObjectPositionAndRotationProperties();

            _oldPosition = Position;
            _oldRotation = Rotation;

            _myLocation = GetComponentInParent<Location>();

            _savedState = new GameplayObjectSavedState(this);

            // Reading the property also fills _animation, which Update dereferences whenever this
            // flag is true.
            _hasAnimationComponent = HasAnimationComponent;

            _effect = transform.GetComponentInChildren<OnSelectEffect>();
            _isSelectable = _effect != null;

            // Only in play mode is the effect bound to this object and told that the object starts
            // deselected; with ExecuteInEditMode in the editor, this step is skipped.
            if (_isSelectable && Application.isPlaying)
            {
                _effect.Init(this);
                _isSelected = false;

                OnSelectedChanged(false);
            }
        }

        /// <summary>
        /// Re-enables every state of an attached Animation each time this component is enabled.
        /// </summary>
        void OnEnable()
        {
            Animation anim = gameObject.GetComponent<Animation>();

            if (anim != null)
            {
                foreach (AnimationState animationState in anim)
                {
                    animationState.enabled = true;
                }
            }
        }

        private Animation _animation;

        private bool _isClicked;

        /// <summary>
        /// Some actions need arguments. ExchangePosition gets this object and the location's
        /// selected object. The two inventory actions get this GameObject, with Inventory sorting
        /// turned off first. Any other action runs through the base class without data.
        /// </summary>
        protected override bool InvokeGameplayAction(GameplayAction gameAction)
        {
            Type type = gameAction.GetType();
            if (type == typeof(ExchangePosition))
            {
                return InvokeGameplayAction(gameAction, new object[] { this, _myLocation.SelectedObject });
            }

            if (type == typeof(AddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = false;
                return InvokeGameplayAction(gameAction, new object[] { gameObject });
            }
            if (type == typeof(RemoveObjectAndAddObjectToInventory))
            {
                Inventory.Instance.NeedSorting = false;
                return InvokeGameplayAction(gameAction, new object[] { gameObject });
            }

            return base.InvokeGameplayAction(gameAction);
        }

        /// <summary>
        /// Truncates local x and y toward zero, so 3.7 becomes 3 and -2.5 becomes -2, and truncates
        /// z rotation to whole degrees, so 270.4 becomes 270 and then folds to -90. Both go through
        /// the properties, so the change events fire.
        /// </summary>
        private void CorrectGameplayObjectPositionAndRotationProperties()
        {
            UnityEngine.Vector3 localPos = _transform.localPosition;
            EscapeEngine.Math.Vector2i localPos2i = new EscapeEngine.Math.Vector2i((int)localPos.x, (int)localPos.y);
            this.Position = localPos2i;

            UnityEngine.Vector3 localRot = _transform.localRotation.eulerAngles;
            this.Rotation = (int)localRot.z;

            // Puts the exact fractional values back; the events above have already fired with the
            // truncated ones.
            if (this._correctGameplayObjectPositionAndRotation == false)
            {
                _transform.localPosition = localPos;
                _transform.localRotation = UnityEngine.Quaternion.Euler(localRot);
            }
        }

        /// <summary>
        /// Runs only when an Animation was present at Awake or was requested through
        /// HasAnimationComponent. It has three cases: playback just started, still playing, or just
        /// stopped. With every notify flag false nothing is sent, but _animationIsPlaying still
        /// tracks playback.
        /// </summary>
        void Update()
        {
            if (_hasAnimationComponent)
            {
                if (_animationIsPlaying == false && _animation.isPlaying)
                {
                    _animationIsPlaying = true;
                    if (AnimationNotifyOnBeginFrame || AnimationNotifyEveryFrame)
                    {
                        // Each report compares against the last reported pose before replacing it,
                        // so it covers all movement since the previous report.
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                        _oldPosition = Position;
                        _oldRotation = Rotation;
                    }
                }
                else if (_animationIsPlaying && _animation.isPlaying)
                {
                    if (AnimationNotifyEveryFrame)
                    {
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                        _oldPosition = Position;
                        _oldRotation = Rotation;
                    }
                }
                else if (_animationIsPlaying && _animation.isPlaying == false)
                {
                    _animationIsPlaying = false;
                    if (AnimationNotifyEveryFrame || AnimationNotifyOnEndFrame)
                    {
                        OnPositionChanged(Position, _oldPosition);
                        OnRotationChanged(Rotation, _oldRotation);
                        _oldPosition = Position;
                        _oldRotation = Rotation;
                    }
                }
            }
        }

        // EventArgs events
        private void OnSelectedChanged(bool isSelected)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, isSelected);
            }
        }

        private void OnPositionChanged(EscapeEngine.Math.Vector2i newPosition, EscapeEngine.Math.Vector2i oldPosition)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, new PositionChangedArgs(newPosition, oldPosition));
            }
        }

        private void OnRotationChanged(int newRotation, int oldRotation)
        {
            if (RotationChanged != null)
            {
                RotationChanged(this, new RotationChangedArgs(newRotation, oldRotation));
            }

        }

        #endregion // Logick

        #region Reset

        /// <summary>
        /// Restores the Awake snapshot. If no snapshot exists, it first takes one of the current
        /// state, so that first call changes nothing.
        /// </summary>
        public void Reset()
        {
            GameplayObject v = this;

            if (_savedState == null)
                _savedState = new GameplayObjectSavedState(this);

            GameplayObjectSavedState.Load(_savedState, ref v);
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the live state to SavedData/GameplayObjects/GO&lt;id&gt;.xml under
        /// persistentDataPath. The operation IDs listed are the operations still present, and
        /// Restore uses them to drop the rest.
        /// </summary>
        public void Save()
        {
            GameplayObjectSerialization settings = new GameplayObjectSerialization();

            settings.ID = this.ID.ID;
            settings.position = this.Position;
            settings.rotation = this.Rotation;
            settings.isClicked = this._isClicked;
            settings.isActive = this.IsActive;
            settings.isVisible = this.IsVisible;
            settings.operationsIds = this.GetOperationsIDs();

            string path = Path.Combine(Application.persistentDataPath,
                                             "SavedData/GameplayObjects/" + "GO" + ID.ID + ".xml");

            settings.WriteFile(path);
        }

        /// <summary>
        /// Writes the same file as Save but fills it from the snapshot, except _isClicked, which is
        /// taken from the live object.
        /// </summary>
        public void SaveSavedState()
        {
            if (_savedState == null)
                _savedState = new GameplayObjectSavedState(this);

            Debug.Log("SaveSavedState = " + ID.ID);


            GameplayObjectSerialization settings = new GameplayObjectSerialization();
            settings.ID = this.ID.ID;
            settings.position = this._savedState.position;
            settings.rotation = this._savedState.rotation;
            settings.isClicked = this._isClicked;
            settings.isActive = this._savedState.isActive;
            settings.isVisible = this._savedState.isVisible;
            settings.operationsIds = this._savedState.operationsIds;

            string path = Path.Combine(Application.persistentDataPath,
                                             "SavedData/GameplayObjects/" + "GO" + ID.ID + ".xml");

            settings.WriteFile(path);
        }

        /// <summary>
        /// Applies a loaded record through the public properties, so position, rotation, active and
        /// visible changes raise their events. The cast throws InvalidCastException unless the
        /// settings are a GameplayObjectSerialization.
        /// </summary>
        public void Restore(IXmlSerialization settings)
        {
            GameplayObjectSerialization _settings = (GameplayObjectSerialization)settings;

            this.Position = _settings.position;
            this.Rotation = _settings.rotation;
            this._isClicked = _settings.isClicked;
            this.IsActive = _settings.isActive;
            this.IsVisible = _settings.isVisible;

            // Drops every operation whose action ID is missing from the saved list.
            RemoveFinishedOperations(_settings.operationsIds);
        }

        #endregion

    }
}
