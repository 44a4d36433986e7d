using System.Linq;
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InventoryTests : LevelTest
	{
		[Fact]
		public void ObjectsArePickedUpSelectedAndUsedOnGameplayAndInventoryObjects()
		{
			InventoryObject key = Item("Key"), rope = Item("Rope"), grapple = Item("Grapple");
			InventoryObject hook = Item("Hook", Op(GameplayEvent.ClickWithInventoryObject,
				new RemoveObjectAndAddObjectToInventory { RemoveObject = rope, AddObject = grapple, needAnimation = false }, holding: rope));
			Location room = Loc<Location>("Room", root: true);
			GameplayObject shelf = Thing("Shelf", room, Op(GameplayEvent.AnyClick, Add(rope)), Op(GameplayEvent.AnyClick, Add(hook)));
			RemoveObjectAndAddObjectToInventory pickUp = new RemoveObjectAndAddObjectToInventory { AddObject = key };
			GameplayObject floorKey = Thing("FloorKey", room, Op(GameplayEvent.FirstClick, pickUp));
			pickUp.RemoveObject = floorKey;
			GameplayObject door = Thing("Door", room, Op(GameplayEvent.ClickWithInventoryObject, Act("open"), once: true, holding: key));
			StartLevel();
			Inventory inventory = Inventory.Instance;

			Click(shelf);
			Click(floorKey);
			Frames();
			Assert.True(floorKey == null);
			Assert.Equal(new[] { rope, hook, key }, inventory.AddedInventoryObjects);
			Assert.True(key.IsVisible && key.IsActive);
			Assert.NotNull(key.GetComponent<MoveHelper>());

			Click(door);
			Click(rope);
			Click(door);
			Assert.Empty(Log);
			Click(key);
			Assert.Same(key, inventory.SelectedObject);
			Assert.False(rope.IsSelected);
			Click(door);
			Assert.Equal(new[] { "open" }, Log);
			Click(key);
			Assert.Null(inventory.SelectedObject);

			Click(rope);
			Click(hook);
			Frames();
			Assert.True(rope == null);
			Assert.Equal(new[] { hook, key, grapple }, inventory.AddedInventoryObjects);
			Assert.DoesNotContain(rope, inventory.InventoryObjects);
			Assert.Null(inventory.SelectedObject);
			Assert.False(hook.IsSelected);
		}

		[Fact]
		public void AFullInventoryShowsItsMentorAndTheAddWaitsForAFreeCell()
		{
			InventoryObject[] items = Enumerable.Range(0, 7).Select(i => Item("Item" + i)).ToArray();
			Location room = Loc<Location>("Room", root: true);
			GameplayObject shelf = Thing("Shelf", room, items.Take(6).Select(i => Op(GameplayEvent.FirstClick, Add(i))).ToArray());
			GameplayObject chest = Thing("Chest", room, Op(GameplayEvent.AnyClick, Add(items[6]), once: true), Op(GameplayEvent.AnyClick, Act("after")));
			GameObject mentor = Make<FullInventoryMentorController>("FullInventoryMentor", Scene).gameObject;
			mentor.SetActive(false);
			Set(Make<Inventory>("Inventory", Scene), "fullInventoryMentor", mentor);
			StartLevel();

			Click(shelf);
			Click(chest);
			Assert.True(mentor.activeSelf);
			Assert.Empty(Log);
			Assert.False(items[6].IsVisible);
			Assert.Equal(items.Take(6), Inventory.Instance.AddedInventoryObjects);

			Click(mentor.transform);
			Assert.False(mentor.activeSelf);
			items[0].Remove();
			Frames();
			Click(chest);
			Assert.Equal(items.Skip(1), Inventory.Instance.AddedInventoryObjects);
			Assert.Equal(new[] { "after" }, Log);
			Assert.Single(chest.OperationsList);
			Assert.False(mentor.activeSelf);
		}
	}
}
