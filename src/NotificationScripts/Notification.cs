/*
 * Message passed between parts of the game, holding the sender and an optional data object, both
 * read-only from outside.
 */
namespace NotificationScripts
{
    public class Notification
    {
        readonly object _sender;
        private object _data;

        public Notification(object p_sender, object data)
        {
            _data = data;
            _sender = p_sender;
        }

        /// <summary>
        /// Data stays null for notifications built with this constructor.
        /// </summary>
        public Notification(object p_sender)
        {
            _sender = p_sender;
        }

        public object Sender { get { return _sender; } }
        public object Data { get { return _data; } }

        /// <summary>
        /// Each read builds a new instance with null sender and data; there is no shared empty
        /// object.
        /// </summary>
        public static Notification Empty { get { return new Notification(null, null); } }
    }
}
