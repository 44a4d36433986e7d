namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// What happened to an interactive object; each event is one shared instance compared by reference.
    /// </summary>
    public class GameplayEvent : ScriptableObject
    {
        public static readonly GameplayEvent SimpleClick = new GameplayEvent();
        public static readonly GameplayEvent AnyClick = new GameplayEvent();
        public static readonly GameplayEvent FirstClick = new GameplayEvent();
        public static readonly GameplayEvent NotFirstClick = new GameplayEvent();
        public static readonly GameplayEvent ClickWithInventoryObject = new GameplayEvent();
        public static readonly GameplayEvent ClickWithGameplayObject = new GameplayEvent();
    }
} // namespace EscapeEngine
