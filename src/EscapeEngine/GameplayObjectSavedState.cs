/*
 * Captures a GameplayObject's pose, active and visible flags, operation IDs and, when it has an
 * nTransform, its node links, transit state and progress. Load writes everything except the
 * operation IDs back onto an object, and SaveSavedState reads those fields for its file.
 */
using System.Collections.Generic;
using EscapeEngine.Math;
using EscapeEngine;
using UnityEngine;

namespace EscapeEngine
{
    public class GameplayObjectSavedState
    {
        Vector2i _position;
        public Vector2i position { get { return _position; } }
        int _rotation;
        public int rotation { get { return _rotation; } }
        bool _isActive;
        public bool isActive { get { return _isActive; } }
        bool _isVisible;
        public bool isVisible { get { return _isVisible; } }
        List<int> _operationsIds;
        public List<int> operationsIds { get { return _operationsIds; } }

        nTransform.nTransformState _nTransformState;
		public float RelativePosition
		{
			get { return _relativePosition; }
		}
        Node _currentNode;
		public Node CurrentNode
		{
			get { return _currentNode; }
		}
        Node _node1;
		public Node Node1
		{
			get { return _node1; }
		}
        Node _node2;
        public Node Node2
        {
            get { return _node2; }
        }
        float _relativePosition;

        


        public GameplayObjectSavedState(GameplayObject gameplayObject)
        {
            _position = gameplayObject.Position;
            _rotation = gameplayObject.Rotation;
            _isActive = gameplayObject.IsActive;
            _isVisible = gameplayObject.IsVisible;
            // GetOperationsIDs builds a new list, so later changes to the object's operations
            // don't alter this snapshot.
            _operationsIds = gameplayObject.GetOperationsIDs();

            nTransform ntr = gameplayObject.GetComponent<nTransform>();
            if (ntr != null)
            {
                _nTransformState = ntr.State;
                _currentNode = ntr.CurrentNode;
                _node1 = ntr.Node1;
                _node2 = ntr.Node2;
                _relativePosition = ntr.RelativePosition;
            }
        }

        /// <summary>
        /// Only pose, flags and node data are applied here; the object's operation list stays as it
        /// is.
        /// </summary>
        public static void Load(GameplayObjectSavedState data, ref GameplayObject gameplayObject)
        {
			gameplayObject.Position = data._position;
            gameplayObject.Rotation = data._rotation;
            gameplayObject.IsActive = data._isActive;
            gameplayObject.IsVisible = data._isVisible;

            nTransform ntr = gameplayObject.GetComponent<nTransform>();
            if (ntr != null)
            {
                // The nodes the object holds now are freed before the saved ones are put back, so
                // they don't stay locked or in transit.
                if (ntr.CurrentNode != null)
                    ntr.CurrentNode.State = Node.NodeState.Free;
                if (ntr.Node1 != null)
                    ntr.Node1.State = Node.NodeState.Free;
                if (ntr.Node2 != null)
                    ntr.Node2.State = Node.NodeState.Free;

                ntr.CurrentNode = data._currentNode;
                ntr.Node1 = data._node1;
                ntr.Node2 = data._node2;
                // The State setter ignores an unchanged value, so passing through None forces the
                // saved state's entry logic to run again. For Fixed this locks the node and snaps
                // the object; for Transit it marks both nodes and recomputes direction and length.
                ntr.State = nTransform.nTransformState.None;
                ntr.State = data._nTransformState;
                // This takes effect only in Transit. For example, 0.5 puts the object halfway from
                // Node1 to Node2, while 0 or 1 settles it on a node and switches to Fixed.
                ntr.RelativePosition = data._relativePosition;
            }
        }
    }
}
