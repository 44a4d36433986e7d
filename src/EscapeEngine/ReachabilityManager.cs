/*
 * Exposes internet reachability through one component that survives scene loads. Instance finds or
 * creates the component through InitSingleton and calls Init once, which marks it
 * DontDestroyOnLoad. Update then copies the engine's reachability each frame, and any network type
 * other than NotReachable counts as Reachable.
 */
using UnityEngine;

namespace EscapeEngine
{
    public static class ReachabilityConstants
    {
        public enum ReachabilityStatus
        {
            NotReachable,
            Reachable
        }
    }

    /// <summary>
    /// Keeps whether the device can reach the internet, read from the engine every frame.
    /// </summary>
    public class ReachabilityManager : MonoSingleton
    {
        private static ReachabilityManager m_Instance = null;

        public static ReachabilityManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (ReachabilityManager)InitSingleton(typeof(ReachabilityManager));
                    m_Instance.Init();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Stays NotReachable, the enum default, until the first Update runs.
        /// </summary>
        public ReachabilityConstants.ReachabilityStatus CurrentReachabilityStatus { get; private set; }

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Update()
        {
            CurrentReachabilityStatus = Application.internetReachability == NetworkReachability.NotReachable
                ? ReachabilityConstants.ReachabilityStatus.NotReachable
                : ReachabilityConstants.ReachabilityStatus.Reachable;
        }
    }
}
