/*
 * Selection effect that shows this GameObject's UISprite while the target gameplay object is
 * selected and hides it otherwise.
 */
using UnityEngine;

namespace EscapeEngine
{
    public class OutlineBackground : OnSelectEffect
    {
        #region Public Methods
        public override void Init(GameplayObject gameplayObject)
        {
            UIWidget sourceWidget = gameplayObject.GetComponent<UIWidget>();
            // Cached before base.Init subscribes, so Activate and Deactivate find the sprite
            // already set.
            _sprite = GetComponent<UISprite>();
            base.Init(gameplayObject);
        }
        #endregion

        #region Protected Methods
        protected override void Activate()
        {
            _sprite.enabled = true;
        }

        protected override void Deactivate()
        {
            _sprite.enabled = false;
        }
        #endregion

        #region Private
        private UISprite _sprite;    //Белое "сияние" объекта
        #endregion
    }
}
