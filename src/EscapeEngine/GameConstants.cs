/*
 * Holds shared string constants: a resource path for the alert prefab, a video link prefix and a
 * panel tag.
 */
namespace EscapeEngine
{
    public static class GameConstants
    {
        public const string AlertPrefabName = "Prefabs/Alert";
        public const string kYouTubePrefix = "https://www.youtube.com/watch?v=";
    }

    public static class TagConstants
    {
        public const string kMentorPanel = "MentorPanel";
    }
}
