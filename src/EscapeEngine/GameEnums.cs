/*
 * Defines the enums used across the game. PackConfigManager saves a LevelState for each level.
 * Unlocking a pack moves its levels from Level_Lock to Level_Close, and completing a level moves
 * the next one from Level_Close to Level_Open. UnlockPack maps Pack1 to Pack3 onto pack indices 1
 * to 3.
 */
namespace EscapeEngine
{
    public enum PurchaseIDType
    {
        Unkown,
        Pack1,
        Pack2,
        Pack3,
        AllPacks,
        RemoveAds,
        BuyItem
    }

    public enum LevelState
    {
        Level_Lock,
        Level_Close,
        Level_Open,
        Level_Complete,
        Level_Hidden
    }

    public enum MinigameEvent
    {
        RunMiniGame,
        RunMiniGameFirstTime,
        RunMiniGameNotFirstTime,
        WinMinigame,
        LeaveMinigame
    }

    public enum LocationEvent
    {
        EnterLocation,
        LeaveLocation
    }

    public enum GameTransitionState
    {
        MainMenu,
        OnLevel,
        Video
    }

    public enum TransitionMenuType
    {
        transition_Bonus,
        transition_Rate,
        transition_HowToPlay,
        transition_Walkthroughs,
        transition_WatchVideo,
        transition_MoreGamesAndroid,
        transition_SecretRoom
    }
}
