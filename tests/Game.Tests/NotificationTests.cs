/*
 * Checks NotificationCenter's observer lists. A delegate gets posts only for names it was added
 * under, and one delegate may be added under several names. Removing it under one name leaves the
 * others.
 */
using System.Collections.Generic;
using NotificationScripts;
using Xunit;

namespace Game.Tests
{
	public class NotificationTests : GameTest
	{
		[Fact]
		public void ObserversGetPostsOfTheirNameUntilRemoved()
		{
			INotificationManager center = NotificationCenter.Instance;
			List<string> got = new List<string>();
			NotificationDelegate first = n => got.Add("first " + n.Sender + " " + n.Data);
			NotificationDelegate second = n => got.Add("second " + n.Sender);
			center.AddObserver(first, "Won");
			center.AddObserver(second, "Won");
			center.AddObserver(second, "Lost");
			Assert.Same(center, NotificationCenter.Instance);

			center.PostNotification("Won", new Notification("level", 3));
			center.PostNotification("Lost");
			center.PostNotification("Other");
			center.RemoveObserver(first, "Won");
			center.PostNotification("Won");
			center.RemoveObserver(second, "Won");
			center.PostNotification("Won");

			// A post without a Notification prints an empty sender; the post to "Other" reaches no
			// one.
			Assert.Equal(new[] { "first level 3", "second level", "second ", "second " }, got);
		}
	}
}
