/*
 * Keeps the observers of each notification name in a Hashtable; posting a name calls each of its
 * observers with the notification, or with Notification.Empty when none is given.
 */
using System.Collections;

namespace NotificationScripts
{
    public class ObjectNotificationManager : INotificationManager
    {
        private readonly Hashtable _observers = new Hashtable();

        public void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            // Combining with a missing (null) entry just starts the chain; adding the same
            // delegate twice makes it run twice per post.
            _observers[p_notificationName] = (NotificationDelegate)_observers[p_notificationName] + p_notificationDelegate;
        }

        public void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            // Removes the last added matching delegate. Removing from an unknown name is harmless,
            // and a name left with no observers is dropped from the table.
            NotificationDelegate observers = (NotificationDelegate)_observers[p_notificationName] - p_notificationDelegate;
            if (observers == null)
            {
                _observers.Remove(p_notificationName);
            }
            else
            {
                _observers[p_notificationName] = observers;
            }
        }

        public void PostNotification(string p_notificationName, Notification p_notification)
        {
            NotificationDelegate observers = (NotificationDelegate)_observers[p_notificationName];
            if (observers != null)
            {
                // Observers run in the order they were added; an exception in one stops the rest.
                observers(p_notification);
            }
        }

        public void PostNotification(string p_notificationName)
        {
            PostNotification(p_notificationName, Notification.Empty);
        }
    }
}
