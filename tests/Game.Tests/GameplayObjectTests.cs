using System.Collections.Generic;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A level scene built while inactive (fields set before Awake, as a scene loads), then started.
	public abstract class LevelTest : GameTest
	{
		protected readonly GameObject Scene;
		protected readonly List<string> Log = new List<string>();

		protected LevelTest()
		{
			Scene = new GameObject("Scene");
			Scene.SetActive(false);
		}

		protected class Step : GameplayAction
		{
			public List<string> Log;
			public string Name;
			public bool Result = true;

			public override bool Invoke()
			{
				Log.Add(Name);
				return Result;
			}

			public override bool Invoke(object[] data)
			{
				return Invoke();
			}
		}

		protected Step Act(string name, bool result = true)
		{
			return new Step { Log = Log, Name = name, Result = result };
		}

		protected static GameplayOperation Op(GameplayEvent e, GameplayAction action, bool once = false, InteractiveObject holding = null)
		{
			GameplayOperation op = new GameplayOperation();
			Set(op, "gameEvent", e);
			Set(op, "gameAction", action);
			Set(op, "onlyOnce", once);
			Set(op, holding is InventoryObject ? "holdingInventoryObject" : "holdingGameplayObject", holding);
			return op;
		}

		protected T Loc<T>(string name, bool root = false, bool popup = false, bool last = false) where T : Location
		{
			T location = Make<T>(name, Scene);
			Set(location, "_isRoot", root);
			Set(location, "_isPopup", popup);
			Set(location, "_isLast", last);
			return location;
		}

		protected GameplayObject Thing(string name, Component location, params GameplayOperation[] ops)
		{
			GameplayObject o = Make<GameplayObject>(name, location.gameObject);
			o.gameObject.AddComponent<BoxCollider>();
			Set(o, "operationsList", new List<GameplayOperation>(ops));
			return o;
		}

		protected InventoryObject Item(string name, params GameplayOperation[] ops)
		{
			InventoryObject o = Make<InventoryObject>(name, Scene);
			o.WidgetComponent.enabled = false;
			o.DeactivateObject();
			Set(o, "operationsList", new List<GameplayOperation>(ops));
			return o;
		}

		protected static AddObjectToInventory Add(InventoryObject item, bool animate = false, bool select = false)
		{
			return new AddObjectToInventory { ActionObject = item, needAnimation = animate, selectWhenFinish = select };
		}

		protected void StartLevel()
		{
			Scene.SetActive(true);
			new GameObject("LevelInitializer").AddComponent<StartLevelInitializerObject>();
		}

		protected static void Click(Component c)
		{
			c.SendMessage("OnClick", null);
		}
	}

	public class GameplayObjectTests : LevelTest
	{
		[Fact]
		public void ClicksRunFirstNotFirstSimpleAndAnyClickOperations()
		{
			Location room = Loc<Location>("Room", root: true);
			GameplayObject box = Thing("Box", room,
				Op(GameplayEvent.FirstClick, Act("first")),
				Op(GameplayEvent.NotFirstClick, Act("again")),
				Op(GameplayEvent.SimpleClick, Act("simple")),
				Op(GameplayEvent.AnyClick, Act("any"), once: true));
			StartLevel();

			Click(box);
			Click(box);

			Assert.Equal(new[] { "simple", "any", "first", "simple", "again" }, Log);
			Assert.Equal(3, box.OperationsList.Length);
		}

		[Fact]
		public void AFailingActionStopsTheRestAndKeepsItsOperations()
		{
			Location room = Loc<Location>("Room", root: true);
			GameplayObject box = Thing("Box", room,
				Op(GameplayEvent.SimpleClick, Act("ok"), once: true),
				Op(GameplayEvent.SimpleClick, Act("fail", false), once: true),
				Op(GameplayEvent.SimpleClick, Act("later"), once: true));
			StartLevel();

			Click(box);
			Click(box);

			Assert.Equal(new[] { "ok", "fail", "fail" }, Log);
			Assert.Equal(2, box.OperationsList.Length);
		}

		[Fact]
		public void SelectionMovesWithinALocationAndTheSelectedObjectIsUsedOnAnother()
		{
			Location room = Loc<Location>("Room", root: true);
			GameplayObject a = Thing("A", room);
			GameplayObject b = Thing("B", room);
			GameplayObject slot = Thing("Slot", room, Op(GameplayEvent.ClickWithGameplayObject, new ExchangePosition()));
			UISprite glow = Make<UISprite>("Glow", a.gameObject);
			glow.gameObject.AddComponent<OutlineBackground>();
			Make<UISprite>("Glow", b.gameObject).gameObject.AddComponent<OutlineBackground>();
			a.transform.localPosition = new Vector3(10, 0, 0);
			slot.transform.localPosition = new Vector3(50, 0, 0);
			// Left selectable from an edit-mode run whose select effect is gone since.
			GameplayObject plain = Thing("Plain", room);
			Set(plain, "_isSelectable", true);
			StartLevel();
			Assert.False(glow.enabled);
			Click(plain);
			Assert.False(plain.IsSelected);
			Assert.Null(room.SelectedObject);

			Click(a);
			Assert.Same(a, room.SelectedObject);
			Assert.True(glow.enabled);

			Click(b);
			Assert.True(b.IsSelected);
			Assert.False(a.IsSelected);
			Assert.False(glow.enabled);
			Assert.Same(b, room.SelectedObject);

			Click(b);
			Assert.Null(room.SelectedObject);

			Click(a);
			Click(slot);
			Assert.Equal(new Vector3(50, 0, 0), a.transform.localPosition);
			Assert.Equal(new Vector3(10, 0, 0), slot.transform.localPosition);
			Assert.Null(room.SelectedObject);

			Click(b);
			b.Remove();
			Assert.Null(room.SelectedObject);
		}

		[Fact]
		public void RotationSetAfterAnAnimationTurnedTheObjectTurnsItBack()
		{
			Location room = Loc<Location>("Room", root: true);
			GameplayObject dial = Thing("Dial", room);
			StartLevel();
			dial.Rotation = 90;
			int raised = 0;
			dial.RotationChanged += (o, args) => raised++;

			dial.transform.localRotation = Quaternion.Euler(Vector3.zero);
			dial.Rotation = 90;
			Assert.Equal(90, (int)dial.transform.localRotation.eulerAngles.z);
			Assert.Equal(1, raised);
		}
	}
}
