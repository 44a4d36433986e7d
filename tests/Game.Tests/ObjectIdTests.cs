/*
 * Tests object identity helpers: GOID names and the numeric ids kept by UniqueGOIDManager. Also
 * covers the IsPrefab check, group lookup by name and the text of a purchase result.
 */
using System;
using System.Collections;
using EscapeEngine;
using EscapeEngine.Minigame;
using Extensions;
using Purchases;
using UnityEngine;
using Utilities.GOID;
using Xunit;

namespace Game.Tests
{
	public class ObjectIdTests : GameTest
	{
		[Theory]
		[InlineData(typeof(GameplayObject), "[Gameplay] Thing")]
		[InlineData(typeof(InventoryObject), "[Inventory] Thing")]
		[InlineData(typeof(Minigame), "[Minigame] Thing")]
		[InlineData(typeof(GameLocation), "[Location] Thing")]
		[InlineData(typeof(TouchTonnelObject), "[TouchTonnel] Thing")]
		public void GoidNamesAnObjectByItsGameplayRole(Type role, string name)
		{
			GameObject go = new GameObject("Thing");
			// The object stays inactive while the role component and GOIDComponent are added; the
			// name prefix follows the role component.
			go.SetActive(false);
			go.AddComponent(role);
			GOIDComponent component = go.AddComponent<GOIDComponent>();
			Assert.Equal(name, component.ID.Name);
			Assert.Same(component.ID, component.ID);
		}

		[Fact]
		public void IdsStayPerObjectDropDestroyedOnesAndReassignDuplicates()
		{
			GameObject a = Make<TouchTonnelObject>("A").gameObject, b = Make<TouchTonnelObject>("B").gameObject;
			// An object keeps its id across GOID instances, and two objects get different ids. An
			// object with only a Transform throws.
			int idA = new GOID(a).ID, idB = new GOID(b).ID;
			Assert.Equal(idA, new GOID(a).ID);
			Assert.NotEqual(idA, idB);
			Assert.Throws<NotImplementedException>(() => new GOID(new GameObject("Bare")));

			// Read through reflection; once b is destroyed only a's entry is left.
			IList list = Get<IList>(UniqueGOIDManager.Instance, "idIDContainderList");
			GameObject.DestroyImmediate(b);
			Assert.Equal(idA, new GOID(a).ID);
			Assert.Equal(1, list.Count);

			// A copy that came with A's id: A keeps it, the copy gets one of its own.
			GameObject copy = Make<TouchTonnelObject>("A copy").gameObject;
			// The entry is built with the list's own element type and given A's ID and the copy,
			// as if the copy had been duplicated along with A's id.
			object entry = Activator.CreateInstance(list[0].GetType());
			entry.GetType().GetField("ID").SetValue(entry, idA);
			entry.GetType().GetField("Object").SetValue(entry, copy);
			list.Add(entry);
			Assert.Equal(idA, new GOID(a).ID);
			Assert.NotEqual(idA, new GOID(copy).ID);
		}

		[Fact]
		public void IsPrefabTellsRegisteredPrefabsFromSceneObjects()
		{
			GameObject parent = new GameObject("Parent");
			UIWidget first = Make<UIWidget>("First", parent), second = Make<UIWidget>("Second", parent);
			Assert.False(GameObjectExt.IsPrefab(first));
			// Siblings are numbered in creation order, and the Transform count includes the
			// parent's own.
			Assert.Equal(new[] { 0, 1 }, new[] { first.transform.GetSiblingIndex(), second.transform.GetSiblingIndex() });
			Assert.Equal(3, parent.GetComponentsInChildren<Transform>().Length);

			UIWidget prefab = Make<UIWidget>("Prefab");
			// Registered under a Prefabs path, the same kind of object now counts as a prefab.
			EngineHost.RegisterAsset("Prefabs/Prefab", prefab.gameObject);
			Assert.True(GameObjectExt.IsPrefab(prefab));
		}

		[Fact]
		public void GroupManagerFindsAGroupByName()
		{
			Group doors = new Group();
			Set(doors, "groupName", "doors");
			GroupManager manager = Make<GroupManager>("Groups");
			// The first group has no name set. Lookup returns the named group, and null for an
			// unknown name.
			Set(manager, "groupsList", new System.Collections.Generic.List<Group> { new Group(), doors });
			Assert.Same(doors, manager.GetGroup("doors"));
			Assert.Null(manager.GetGroup("windows"));
		}

		[Fact]
		public void PurchaseInfoPrintsItsIdentifierAndError()
		{
			PurchaseInfoEventArgs info = new PurchaseInfoEventArgs { PurchaseIdentifier = "pack1", Error = "cancelled" };
			Assert.Equal("PurchaseIdentifier: pack1; Error: cancelled.", info.ToString());
		}
	}
}
