using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using State = EscapeEngine.UILogic.UICellItemController.CellVisualState;

namespace Game.Tests
{
	public class InventoryUITests : LevelTest
	{
		readonly InventoryCellBuilder builder;

		// The level's inventory panel: a background, a caption, the cell prefab, the builder and the manager.
		public InventoryUITests()
		{
			Inventory inventory = Make<Inventory>("Inventory", Scene);
			builder = Make<InventoryCellBuilder>("Cells", Scene);
			UISprite background = Make<UISprite>("Background", Scene);
			background.width = 100;
			background.height = 640;
			GameObject cell = new GameObject("Cell");
			cell.AddComponent<BoxCollider>();
			Set(cell.AddComponent<UICellItemController>(), "cellSprite", cell.AddComponent<UISprite>());
			EngineHost.RegisterAsset("Prefabs/InventoryCell", cell);
			Set(builder, "backgroundPanel", background);
			Set(builder, "topCaption", Make<UILabel>("Caption", Scene));
			Set(builder, "cellPrefab", cell);
			InventoryObjectsManager manager = Make<InventoryObjectsManager>("InventoryUI", Scene);
			Set(manager, "_inventory", inventory);
			Set(manager, "_cellBuilder", builder);
		}

		UICellItemController[] Cells()
		{
			return builder.GetComponentsInChildren<UICellItemController>();
		}

		static string Sprite(UICellItemController cell)
		{
			return cell.GetComponent<UISprite>().spriteName;
		}

		[Fact]
		public void CellsAreBuiltAndAnObjectMovesIntoOneAndShowsItsSelection()
		{
			InventoryObject coin = Item("Coin");
			Location room = Loc<Location>("Room", root: true);
			GameplayObject floorCoin = Thing("FloorCoin", room, Op(GameplayEvent.FirstClick, Add(coin, animate: true, select: true)));
			floorCoin.transform.position = new Vector3(300, 200, 0);
			StartLevel();
			Frames();

			UICellItemController[] cells = Cells();
			Assert.Equal(6, cells.Length);
			Assert.All(cells, c => Assert.Equal("cell_empty", Sprite(c)));
			Assert.All(cells, c => Assert.Equal(new Vector3(92, 91, 0), c.GetComponent<BoxCollider>().size));
			Assert.True(cells[0].transform.position.y > cells[1].transform.position.y);

			Click(floorCoin);
			Assert.Equal(State.cell_lock, cells[0].GetCellState());
			Frames(5);
			Assert.True(coin.transform.position.x < 300 && coin.transform.position.x > cells[0].transform.position.x);
			Click(cells[0]);
			Assert.Null(Inventory.Instance.SelectedObject);

			Frames(15);
			Assert.Equal(cells[0].transform.position, coin.transform.position);
			Assert.Equal("cell_selected", Sprite(cells[0]));
			Assert.Same(coin, Inventory.Instance.SelectedObject);
			Click(cells[0]);
			Assert.Equal("cell_full", Sprite(cells[0]));
			Click(cells[0]);
			Assert.Equal("cell_selected", Sprite(cells[0]));
		}

		[Fact]
		public void RemovingAnObjectEmptiesItsCellAndTheRestMoveUp()
		{
			InventoryObject a = Item("A"), b = Item("B"), c = Item("C");
			Location room = Loc<Location>("Room", root: true);
			GameplayObject shelf = Thing("Shelf", room, Op(GameplayEvent.AnyClick, Add(a)), Op(GameplayEvent.AnyClick, Add(b)), Op(GameplayEvent.AnyClick, Add(c)));
			StartLevel();
			Frames();
			UICellItemController[] cells = Cells();

			Click(shelf);
			Assert.Equal(new[] { a, b, c, null }, new[] { cells[0], cells[1], cells[2], cells[3] }.Select(x => x.GetObjectFromCell()));
			Assert.Equal("cell_full", Sprite(cells[2]));

			a.Remove();
			Frames();
			Assert.Equal("cell_empty", Sprite(cells[0]));
			Assert.Null(cells[0].GetObjectFromCell());

			Frames(4);
			Assert.Same(b, cells[0].GetObjectFromCell());
			Assert.Same(c, cells[1].GetObjectFromCell());
			Assert.Equal(State.cell_empty, cells[2].GetCellState());
			Assert.Equal(cells[0].transform.position, b.transform.position);
			Assert.Equal(cells[1].transform.position, c.transform.position);

			// Space sorts at once, before the removal's own delayed sort.
			b.Remove();
			Frames();
			EngineHost.ReleaseKey(KeyCode.Space);
			Frames();
			Assert.Same(c, cells[0].GetObjectFromCell());
		}

		[Fact]
		public void AnInventoryObjectUsedOnAnotherWithoutAnimationKeepsTheRestInCells()
		{
			InventoryObject frame = Item("Frame"), saw = Item("Saw"), rope = Item("Rope"), lantern = Item("Lantern"), grapnel = Item("Grapnel");
			InventoryObject hook = Item("Hook", Op(GameplayEvent.ClickWithInventoryObject,
				new RemoveObjectAndAddObjectToInventory { RemoveObject = rope, AddObject = grapnel, needAnimation = false }, holding: rope));
			Location room = Loc<Location>("Room", root: true);
			GameplayObject shelf = Thing("Shelf", room, new[] { frame, saw, rope, hook, lantern }.Select(i => Op(GameplayEvent.AnyClick, Add(i))).ToArray());
			StartLevel();
			Frames();
			Click(shelf);

			Click(rope);
			Click(hook);
			Frames(10);
			Assert.Equal(new[] { frame, saw, grapnel, hook, lantern, null }, Cells().Select(x => x.GetObjectFromCell()));
		}
	}
}
