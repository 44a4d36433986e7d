/*
 * Checks how LocationManager stacks locations: a root room, a hall set as last location and a
 * popup drawer. Each has operations whose actions write their names to Log. The test pushes and
 * switches locations and presses Escape. It then compares which locations are active and the order
 * in which enter and leave operations ran.
 */
using System.Collections.Generic;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocationTests : LevelTest
	{
		/// <summary>
		/// With once set, the operation runs only on its first event: on the drawer's second push
		/// only "drawer in" is logged.
		/// </summary>
		LocationOperation On(LocationEvent e, string name, bool once = false)
		{
			LocationOperation op = new LocationOperation();
			Set(op, "locationEvent", e);
			Set(op, "locationAction", Act(name));
			Set(op, "onlyOnce", once);
			return op;
		}

		void Back()
		{
			EngineHost.PressKey(KeyCode.Escape);
			Frames();
		}

		[Fact]
		public void LocationsArePushedAndPoppedWithBackRunningTheirEnterAndLeaveOperations()
		{
			Location room = Loc<Location>("Room", root: true);
			GameLocation hall = Loc<GameLocation>("Hall", last: true);
			GameLocation drawer = Loc<GameLocation>("Drawer", popup: true);
			Set(hall, "operationsList", new List<LocationOperation> { On(LocationEvent.EnterLocation, "hall in"), On(LocationEvent.LeaveLocation, "hall out") });
			Set(drawer, "operationsList", new List<LocationOperation>
			{
				On(LocationEvent.EnterLocation, "drawer first", once: true),
				On(LocationEvent.EnterLocation, "drawer in"),
				On(LocationEvent.LeaveLocation, "drawer out")
			});
			// Only the root is active when the level starts.
			hall.gameObject.SetActive(false);
			drawer.gameObject.SetActive(false);
			StartLevel();
			LocationManager manager = LocationManager.Instance;

			Assert.Same(room, manager.rootLocation);
			Assert.Same(room, manager.currentLocation);
			Assert.Same(hall, manager.lastLocation);
			Assert.True(room.IsActive);
			Assert.False(hall.IsActive || drawer.IsActive);
			Assert.Empty(Log);

			manager.SwitchToLastLocation();
			manager.SwitchToLastLocation();
			Assert.False(room.IsActive);
			Assert.Same(hall, manager.currentLocation);
			manager.PushLocation(drawer, true, false);
			Assert.True(hall.IsActive && drawer.IsActive);
			Assert.Equal(new[] { "hall in", "drawer first", "drawer in" }, Log);

			Log.Clear();
			// Escape pops the drawer, and the hall under it is left and entered again, which gives
			// "drawer out", "hall out", "hall in".
			Back();
			Assert.Same(hall, manager.currentLocation);
			Assert.False(drawer.IsActive);
			Assert.Equal(new[] { "drawer out", "hall out", "hall in" }, Log);
			manager.PushLocation(drawer, true, false);
			Assert.Equal("drawer in", Log[3]);

			// The first Back pops the drawer and the second leaves the hall for the room. The
			// third, at the root, logs nothing.
			Back();
			Back();
			Back();
			Assert.Same(room, manager.currentLocation);
			Assert.True(room.IsActive);
			Assert.False(hall.IsActive || drawer.IsActive);
			Assert.Equal(new[] { "drawer out", "hall out", "hall in", "hall out" }, Log.GetRange(4, 4));

			// On the iPhone platform Escape does not pop, so the hall stays current.
			EngineHost.Platform = RuntimePlatform.IPhonePlayer;
			manager.PushLocation(hall, true, false);
			Back();
			Assert.Same(hall, manager.currentLocation);
		}
	}
}
