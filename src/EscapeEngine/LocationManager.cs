/*
 * A singleton that shows locations, with popups layered on top, and keeps a back stack of visited
 * locations. Init gathers the loaded Location objects when none are assigned, then
 * SwitchToRootLocation resets the stack to the root. PushLocation can record a location on the
 * stack before switching to it. PopLocation returns to the previous stack entry, and on Android
 * the Escape key (the back button) triggers it. Each switch raises OnSwitchLocationEvent.
 */
namespace EscapeEngine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LocationManager : MonoSingleton 
    {
        #region Fields

        /// <summary>
        /// If left empty in the inspector, Init fills this with every loaded Location and calls
        /// Init on each; entries assigned in the inspector are not initialised here.
        /// </summary>
        [SerializeField]
        public List<Location> Locations;
        
        public Location rootLocation;

        public Location lastLocation;

        public Location currentLocation;

        /// <summary>
        /// Back stack with the root at index 0; the last entry is where PopLocation goes back from.
        /// </summary>
        private List<Location> _locationsStack = new List<Location>();

        #endregion

        #region Events

        public delegate void OnSwitchLocation(Location location);
        public event OnSwitchLocation OnSwitchLocationEvent;

        #endregion

        #region Public properties

        private static LocationManager m_Instance = null;

        public static LocationManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (LocationManager)InitSingleton(typeof(LocationManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(LocationManager).ToString());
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

        #region Abstract and base overrides

        protected override void Init()
        {
            if (Locations == null || Locations.Count == 0)
            {
                Locations = new List<Location>((Location[])Resources.FindObjectsOfTypeAll(typeof(Location)));
                foreach (Location location in Locations)
                {
                    location.Init();
                }
            }

            // Runs on every Init, so creating the singleton also activates the root.
            SwitchToRootLocation();
        }

        #endregion

        #region Output

        void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    PopLocation();
                }
            }
        }

        /// <summary>
        /// In list order, activates each location flagged IsRoot and deactivates the others. If
        /// several are flagged, each is pushed and announced, and the last one ends up as
        /// rootLocation and currentLocation. lastLocation becomes the last entry flagged IsLast.
        /// </summary>
        public void SwitchToRootLocation()
        {
            _locationsStack.Clear();

            for (int i = 0; i < Locations.Count; i++)
            {
                var current = Locations[i];
                if (current.IsRoot)
                {
                    rootLocation = current;
                    currentLocation = rootLocation;
                    current.ActivateLocation();
                    _locationsStack.Add(current);
                    if (OnSwitchLocationEvent != null)
                    {
                        OnSwitchLocationEvent(current);
                    }
                }
                else
                {
                    current.DeactivateLocation();
                }

                if (current.IsLast)
                {
                    lastLocation = current;
                }
            }
        }

        public void SwitchToLastLocation()
        {
            // Needs a current location; returns early when it is already the last location.
            if (currentLocation.Equals(lastLocation))
            {
                return;
            }
            // Pushes lastLocation without removing the current stack entry.
            PushLocation(lastLocation, true, false);
        }

        private void SwitchToLocation(Location location)
        {
            // A popup is shown on top and the other locations stay active; a non-popup first
            // deactivates every location, itself included, and is then activated.
            if (!location.IsPopup)
            {
                for (int i = 0; i < Locations.Count; i++)
                {
                    var current = Locations[i];
                    current.DeactivateLocation();
                }
            }
            location.ActivateLocation();
            currentLocation = location;

            if (OnSwitchLocationEvent != null)
            {
                OnSwitchLocationEvent(location);
            }
        }

        /// <summary>
        /// With RemoveCurrentLocationFromLocationsStack true, the top entry is replaced, so Back
        /// skips it: pushing B onto [Root, A] with both flags true gives [Root, B], and a pop
        /// returns to Root. Removing from an empty stack throws.
        /// </summary>
        public void PushLocation(Location location, bool addTolocationsStack, bool RemoveCurrentLocationFromLocationsStack)
        {

            if (RemoveCurrentLocationFromLocationsStack)
            {
                _locationsStack.RemoveAt(_locationsStack.Count - 1);
            }

            if (addTolocationsStack)
            {
                _locationsStack.Add(location);
            }

            SwitchToLocation(location);
        }

        public void PopLocation()
        {
            int count = _locationsStack.Count;

            // Does nothing with one or no entries, so the root is never popped.
            if (count <= 1)
            {
                return;
            }

            GameManager.Instance.AudioManager.PlaySound("Tap the screen");

            // Needed when the previous entry is itself a popup, because SwitchToLocation then
            // deactivates nothing.
            if (currentLocation.IsPopup)
            {
                currentLocation.DeactivateLocation();
            }

            Location prevLocation = _locationsStack[count - 2];

            SwitchToLocation(prevLocation);

            // The top entry is removed after switching; e.g. [Root, A, B] shows A and leaves
            // [Root, A].
            _locationsStack.RemoveAt(count - 1);

        }

        #endregion
    }
} // namespace EscapeEngine
