/*
 * Runs a puzzle location. When the location is activated it starts a WinRule check and runs the
 * operations configured for start events. When the WinRule reports a win it runs the win
 * operations and may close a popup. Awake collects the IResettable children, resets them and
 * subscribes to the WinRule, and OnDestroy unsubscribes. The flags canStartAfterWin,
 * showContentAfterWin, selfRestored and workOnlyInCurrentLocation decide what happens on reentry
 * and on leaving; Save writes only the win state to a per-ID XML file, and Restore reads it back.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EscapeEngine;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Object = System.Object;


namespace EscapeEngine.Minigame
{
    [ExecuteInEditMode]
    public class Minigame : Location, ISerializableObject
    {
        [SerializeField]
        private WinRule _winRule;       
        /// <summary>
        /// Each entry pairs a MinigameEvent with an action; entries marked only-once are removed
        /// from this list after their event has run.
        /// </summary>
        [SerializeField]
        private List<MinigameOperation> _minigameOperations = new List<MinigameOperation>();
        [SerializeField, HideInInspector]
        public bool canStartAfterWin = false;
        [SerializeField, HideInInspector]
        public bool showContentAfterWin = true;
        [HideInInspector, SerializeField]
        public bool selfRestored = true;
        [SerializeField, HideInInspector]
        public bool workOnlyInCurrentLocation = true;

        private LocationManager _locationManager;

        /// <summary>
        /// Set from the WinRule result or by Restore; blocks a restart unless canStartAfterWin is
        /// set.
        /// </summary>
        private bool _isWin = false;
        /// <summary>
        /// True from a start until the next win or, with workOnlyInCurrentLocation, until the next
        /// deactivation; an activation while it is true only shows the location.
        /// </summary>
        private bool _isStartedMinigame = false;
        /// <summary>
        /// Chooses between the first-time and not-first-time start events; cleared after the first
        /// real start.
        /// </summary>
        private bool _isFirstStartMinigame = true;

        private IResettable[] _iResettableObjects;
        private GameplayObject[] _gameplayObjects;



        #region properties

        public WinRule WinRule
        {
            get { return _winRule; }
        }       

        public MinigameOperation[] OperationsList
        {
            get { return _minigameOperations.ToArray(); }
        }

        /// <summary>
        /// Collected on the first call, including inactive children; children added later are not
        /// picked up.
        /// </summary>
        public GameplayObject[] GetGameplayObjects()
        {
            if (_gameplayObjects == null)
            {
                _gameplayObjects = this.GetComponentsInChildren<GameplayObject>(true);
            }

            return _gameplayObjects;
        }


        #endregion

        #region Standard Methods


        public override void Init()
        {
            // Caches the LocationManager singleton that is used to pop a popup location after a
            // win.
            _locationManager = LocationManager.Instance;
            base.Init();
        }

        void Awake()
        {
            // Must run before ResetMinigame, which iterates this array.
            _iResettableObjects = this.GetIResettableComponentsInChildren();

            ResetMinigame();

            _winRule.CheckWinCompleted += WinRuleCheckWinCompleted;
        }




        public bool IsWin
        {
            get { return _isWin; }
        }


        void ResetMinigame()
        {
            _isWin = false;
            _winRule.EndCheck();

            foreach (IResettable resettableObject in _iResettableObjects)
            {
                // Equals(null) also skips Unity objects that have been destroyed but whose
                // references are not null.
                if (resettableObject != null && !resettableObject.Equals(null))
                {
                    resettableObject.Reset();
                }
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// A won minigame that cannot restart is only shown (when showContentAfterWin is set) and
        /// runs no operations. Otherwise the location is shown. A minigame already started is left
        /// as it is. A new start resets it if selfRestored is set, starts the win check, and then
        /// runs either the first-time or the later-time operations followed by the RunMiniGame
        /// operations.
        /// </summary>
        void StartMinigame()
        {
            if (IsWin && !canStartAfterWin)
            {
                if (showContentAfterWin)
                {
                    IsActive = true;
                }
                return;
            }

            IsActive = true;

            if (_isStartedMinigame)
            {
                return;
            }

            if (selfRestored)
            {
                ResetMinigame();
            }

            _winRule.StartCheck();

            if (!_isFirstStartMinigame)
            {
                ProcessOperations(MinigameEvent.RunMiniGameNotFirstTime);
            }
            else
            {
                ProcessOperations(MinigameEvent.RunMiniGameFirstTime);
            }

            ProcessOperations(MinigameEvent.RunMiniGame);

            _isStartedMinigame = true;
            _isFirstStartMinigame = false;
        }

        public override void ActivateLocation()
        {
            StartMinigame();
        }


        /// <summary>
        /// LeaveMinigame operations run only when leaving an active, started and unwon minigame.
        /// With workOnlyInCurrentLocation the win check ends and the started flag clears, so the
        /// next activation starts over; without it the check keeps running and reentry only shows
        /// the location. The location is hidden when showContentAfterWin is off or when it is a
        /// popup.
        /// </summary>
        public override void DeactivateLocation()
        {
            Debug.Log("DeactivateLocation: Minigame");
            if (workOnlyInCurrentLocation)
            {
                _winRule.EndCheck();
            }

            if (IsActive && _isStartedMinigame)
            {
                if (!IsWin)
                {
                    ProcessOperations(MinigameEvent.LeaveMinigame);
                }
            }

            if (workOnlyInCurrentLocation)
            {
                _isStartedMinigame = false;
            }

            if (showContentAfterWin == false || IsPopup)
            {
                Debug.Log("Deactivate IsPopup Minigame");
                IsActive = false;
            }
           
        }


        /// <summary>
        /// A losing result only records false. A win ends the check and clears the started flag, so
        /// a later activation can start again if canStartAfterWin allows it. It then runs the
        /// WinMinigame operations and pops the location when it is a popup whose content should not
        /// stay visible.
        /// </summary>
        void WinRuleCheckWinCompleted(WinRule sender, CheckWinArgs e)
        {
            _isWin = e.IsWin;

            if (_isWin)
            {
                _isStartedMinigame = false;
                _winRule.EndCheck();
                ProcessOperations(MinigameEvent.WinMinigame);

                if (!showContentAfterWin && IsPopup)
                {
                    _locationManager.PopLocation();
                }
            }
        }

        /// <summary>
        /// Runs every operation registered for the event in list order, then removes the only-once
        /// ones for that event. ExchangePosition receives the selected object as its third
        /// argument; the two inventory actions receive this game object and switch off inventory
        /// sorting first; all other actions get no extra arguments.
        /// </summary>
        private void ProcessOperations(MinigameEvent minigameEvent)
        {
            for (int i = 0; i < _minigameOperations.Count; i++)
            {
                MinigameOperation minigameOperation = _minigameOperations[i];

                if (minigameOperation.MinigameEvent == minigameEvent)
                {
                    System.Type type = minigameOperation.MinigameAction.GetType();

                    if (type == typeof(ExchangePosition))
                    {
                        InvokeGameplayAction(minigameOperation.MinigameAction, null,
                                                    SelectedObject);
                    }
                    else if (type == typeof(AddObjectToInventory))
                    {
                        Inventory.Instance.NeedSorting = false;
                        InvokeGameplayAction(minigameOperation.MinigameAction, gameObject);
                    }
                    else if (type == typeof(RemoveObjectAndAddObjectToInventory))
                    {
                        Inventory.Instance.NeedSorting = false;
                        InvokeGameplayAction(minigameOperation.MinigameAction, gameObject);
                    }
                    else
                    {
                        InvokeGameplayAction(minigameOperation.MinigameAction);
                    }
                }
            }

            // Walks backward so that RemoveAt does not shift entries still to be checked; removal
            // waits until every action has run, so the indices in the first loop stay valid.
            for (int i = _minigameOperations.Count - 1; i >= 0; i--)
            {
                MinigameOperation minigameOperation = _minigameOperations[i];
                if (minigameOperation.MinigameEvent == minigameEvent && minigameOperation.IsOnlyOnce == true)
                {
                    _minigameOperations.RemoveAt(i);
                }
            }
        }

        #endregion

        #region Serialization

        public void Save()
        {
            MinigameSerialization minigame = new MinigameSerialization();
            minigame.ID = ID.ID;
            minigame.state = _isWin;
            // Example: ID 7 gives persistentDataPath/SavedData/Minigames/MG7.xml.
            string file = Path.Combine(Application.persistentDataPath, "SavedData/Minigames/" + "MG" + ID.ID + ".xml");
            minigame.WriteFile(file);
        }

        public void Restore(IXmlSerialization settings)
        {
            MinigameSerialization minigame = (MinigameSerialization)settings;
            // Only the win flag is restored; the started and first-start flags keep their
            // in-memory values.
            _isWin = minigame.state;
        }

        #endregion

        protected void OnDestroy()
        {
            _winRule.EndCheck();
            _winRule.CheckWinCompleted -= WinRuleCheckWinCompleted;
        }

    }
}
