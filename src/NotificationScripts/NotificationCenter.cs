/*
 * Gives the game one shared INotificationManager. Instance lazily stores an
 * ObjectNotificationManager in a static field and returns that object directly, not a
 * NotificationCenter. The explicit interface methods here forward to the same static object, and
 * the private constructor keeps other code from creating a NotificationCenter.
 */
using System.Collections;

namespace NotificationScripts
{
    public class NotificationCenter : INotificationManager
    {
        private static ObjectNotificationManager _instance;
        private readonly Hashtable _hashtable;

        private NotificationCenter()
        {
        }

        void INotificationManager.AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            _instance.AddObserver(p_notificationDelegate, p_notificationName);
        }

        void INotificationManager.RemoveObserver(NotificationDelegate p_notificationDelegate,
                              string p_notificationName)
        {
            _instance.RemoveObserver(p_notificationDelegate, p_notificationName);
        }

        void INotificationManager.PostNotification(string p_notificationName, Notification p_notification)
        {
            _instance.PostNotification(p_notificationName, p_notification);
        }

        void INotificationManager.PostNotification(string p_notificationName)
        {
            _instance.PostNotification(p_notificationName);
        }

        public static INotificationManager Instance
        {
            // The first read creates the manager; every later read returns the same one.
            get { return _instance ?? (_instance = new ObjectNotificationManager()); }
        }
    }
}
