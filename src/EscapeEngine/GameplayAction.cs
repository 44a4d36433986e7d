namespace EscapeEngine
{
    using UnityEngine;
    using Utilities.GOID;

    public class GameplayAction : ScriptableObject
    {
        [HideInInspector,SerializeField] private GOID _goid;
        public GOID ID
        {
            get
            {
                if (_goid == null || string.IsNullOrEmpty(_goid.Name))
                {
                    _goid = new GOID(this);
                }
                return _goid;
            }
        }

        /// <summary>
        /// If invoke is failed than return false, else - true
        /// </summary>
        /// <returns></returns>
        public virtual bool Invoke()
        {
            return true;
        }

        /// <summary>
        /// If invoke is failed than return false, else - true
        /// </summary>
        /// <param name="data">Dependency object, this is must be specified in inherited class.</param>
        /// <returns></returns>
        public virtual bool Invoke(object[] data)
        {
            return true;
        }
    }
} // namespace EscapeEngine
