/*
 * Tests for the drag, rotate, node-drag and look-at components, driven by NGUI-style OnPress and
 * OnDrag messages against the camera set up below. Each test builds its objects, calls Frames
 * before any touch, then checks GlobalPosition, Rotation or node state.
 */
using EscapeEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DragRotateTests : GameTest
	{
		// A camera showing the 960x640 screen one unit per pixel, world (0, 0) at the screen's centre.
		public DragRotateTests()
		{
			Camera camera = Make<Camera>("Camera");
			camera.orthographicSize = 320;
			camera.transform.position = new Vector3(0, 0, -10);
			// UICamera's statics are set only by whoever delivers input, so the test puts the
			// camera there itself.
			UICamera.currentCamera = camera;
		}

		static GameObject Box(string name, float x, float y, int layer = 0)
		{
			GameObject go = new GameObject(name) { layer = layer };
			go.transform.position = new Vector3(x, y, 0);
			// Each box is a 100-unit square around its position, so a box at (200, 0) spans x from
			// 150 to 250.
			go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			return go;
		}

		// NGUI's touch: the press, a drag to each world point given, the release.
		static void Drag(GameObject go, params Vector2[] points)
		{
			go.transform.SendMessage("OnPress", true);
			foreach (Vector2 p in points)
			{
				// World points become screen pixels by adding half the screen: world (300, 0)
				// becomes (780, 320).
				UICamera.currentTouch.pos = new Vector2(p.x + 480, p.y + 320);
				EngineHost.SetMousePosition(UICamera.currentTouch.pos);
				go.transform.SendMessage("OnDrag", Vector2.zero);
			}
			go.transform.SendMessage("OnPress", false);
		}

		static void At(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 0.01f, "at " + actual);
		}

		/// <summary>
		/// With the wall at x = 200 (150 to 250), the 100-wide block can reach only x = 100, where
		/// their edges meet. A 50-unit drag stops short of it. Without the wall the layer-0 box at
		/// (200, 0) does not stop the block, so the test expects only the layer-8 box to act as an
		/// obstacle.
		/// </summary>
		[Theory]
		[InlineData(300, 0, true, 100, 0)]
		[InlineData(-300, 0, true, -100, 0)]
		[InlineData(0, 300, true, 0, 100)]
		[InlineData(0, -300, true, 0, -100)]
		[InlineData(50, 0, true, 50, 0)]
		[InlineData(300, 0, false, 300, 0)]
		public void DraggedObjectStopsAtAnObstacle(int dx, int dy, bool wall, int x, int y)
		{
			GameObject block = Box("Block", 0, 0);
			GameplayObject piece = block.AddComponent<DragComponent>().GetComponent<GameplayObject>();
			Box("Not an obstacle", 200, 0);
			if (wall)
				Box("Wall", dx == 0 ? 0 : Mathf.Sign(dx) * 200, dy == 0 ? 0 : Mathf.Sign(dy) * 200, 8);
			Frames();

			Drag(block, Vector2.zero, new Vector2(dx, dy));
			At(new Vector3(x, y, 0), piece.GlobalPosition);
			// After the release, another OnDrag toward the screen corner, world (-480, -320), must
			// leave the piece where it stopped.
			UICamera.currentTouch.pos = Vector2.zero;
			block.transform.SendMessage("OnDrag", Vector2.zero);
			At(new Vector3(x, y, 0), piece.GlobalPosition);
		}

		[Fact]
		public void RotatedObjectFollowsTheTouchAroundItsCentre()
		{
			GameObject dial = Box("Dial", 0, 0);
			GameplayObject piece = dial.AddComponent<RotateComponent>().GetComponent<GameplayObject>();
			Frames();

			// The touch goes from 0° to 90° around the dial's centre, so the dial turns to 90.
			Drag(dial, new Vector2(100, 0), new Vector2(0, 100));
			Assert.Equal(90, piece.Rotation);
			// This touch goes from 180° to 225°, adding 45 to give 135, so the turn follows the
			// change in angle and not the touch's absolute angle.
			Drag(dial, new Vector2(-100, 0), new Vector2(-100, -100));
			Assert.Equal(135, piece.Rotation);

			piece.IsActive = false;
			Drag(dial, new Vector2(100, 0), new Vector2(0, 100));
			Assert.Equal(135, piece.Rotation);
		}

		[Fact]
		public void NodePieceMovesToAFreeNodeAndNotToALockedOne()
		{
			Node a = Make<Node>("A"), b = Make<Node>("B"), c = Make<Node>("C");
			b.transform.position = new Vector3(100, 0, 0);
			c.transform.position = new Vector3(0, 100, 0);
			a.RelatedNodes.AddRange(new[] { b, c });
			b.RelatedNodes.Add(a);
			GameObject go = new GameObject("Piece");
			// The piece gets its node and Fixed state while inactive. The check below expects
			// activating it to lock node A.
			go.SetActive(false);
			nTransform node = go.AddComponent<NodeDragComponent>().GetComponent<nTransform>();
			node.CurrentNode = a;
			Set(node, "_state", nTransform.nTransformState.Fixed);
			go.SetActive(true);
			GameplayObject piece = go.GetComponent<GameplayObject>();
			Assert.Equal(Node.NodeState.Lock, a.State);

			// A 40-unit drag toward B moves the piece with the touch and puts it in Transit. The
			// frames that follow settle it on B, which frees A and locks B.
			Drag(go, Vector2.zero, new Vector2(40, 0));
			At(new Vector3(40, 0, 0), piece.GlobalPosition);
			Assert.Equal(nTransform.nTransformState.Transit, node.State);
			Frames(10);
			At(new Vector3(100, 0, 0), piece.GlobalPosition);
			Assert.Same(b, node.CurrentNode);
			Assert.Equal(new[] { Node.NodeState.Free, Node.NodeState.Lock }, new[] { a.State, b.State });

			a.State = Node.NodeState.Lock;
			// With A locked, a drag back toward A must return the piece to B in the Fixed state.
			Drag(go, new Vector2(100, 0), new Vector2(60, 0));
			Frames(10);
			At(new Vector3(100, 0, 0), piece.GlobalPosition);
			Assert.Equal(nTransform.nTransformState.Fixed, node.State);
		}

		[Fact]
		public void LookAtTurnsTheObjectToItsTarget()
		{
			// The expected angles are measured from up, counter-clockwise: a target to the right
			// gives -90, and one up and to the left gives 45.
			LookAtComponent look = Box("Arrow", 0, 0).AddComponent<LookAtComponent>();
			look.rotateTarget = new GameObject("Target").transform;
			look.rotateTarget.position = new Vector3(100, 0, 0);
			Frames();
			Assert.Equal(-90, look.GetComponent<GameplayObject>().Rotation);
			look.rotateTarget.position = new Vector3(-100, 100, 0);
			Frames();
			Assert.Equal(45, look.GetComponent<GameplayObject>().Rotation);
		}
	}
}
