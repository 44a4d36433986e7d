/*
 * Base for visual effects tied to a gameplay object's selection. Init subscribes to its
 * SelectionChanged event, where true calls Activate and false calls Deactivate, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

namespace EscapeEngine
{
    public abstract class OnSelectEffect : MonoBehaviour
    {
        #region Public Methods
        public virtual void Init(GameplayObject gameplayObject)
        {
            // The effect responds only after Init; a serialized target alone does not subscribe
            // it.
            _targetGameplayObject = gameplayObject;
            _targetGameplayObject.SelectionChanged += TargetGameplayObjectSelectionChanged;
        }

        #endregion

        #region Protected Methods
        protected void TargetGameplayObjectSelectionChanged(GameplayObject sender, bool isSelected)
        {
            if (isSelected)
                Activate();
            else
                Deactivate();
        }
        #endregion

        #region Private
        [SerializeField]
        private GameplayObject _targetGameplayObject;
        #endregion

        #region Unity Methods
        protected abstract void Activate();
        /// <summary>
        /// Деактивация состояния
        /// Вызывается, когда игровой объект перестает быть выделенным
        /// </summary>
        protected abstract void Deactivate();

        private void OnDestroy()
        {
            // Skipped when Init never assigned a target and none was serialized.
            if (_targetGameplayObject != null)
            {
                _targetGameplayObject.SelectionChanged -= TargetGameplayObjectSelectionChanged;
            }
        }
        #endregion
    }
}
