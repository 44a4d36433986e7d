/*
 * Moves its GameplayObject between Node points. Fixed pins the object to CurrentNode and locks
 * that node; Transit places it along the segment from Node1 to Node2 through RelativePosition;
 * None leaves it alone. Reaching either end of the segment makes that end the current node and
 * switches back to Fixed.
 */
using UnityEngine;
using EscapeEngine;

namespace EscapeEngine
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(GameplayObject))]
	public class nTransform : MonoBehaviour
	{
		private GameplayObject __gamePlayObject;
		private GameplayObject _gamePlayObject
		{
			get
			{
				if (__gamePlayObject == null)
				{
					__gamePlayObject = GetComponent<GameplayObject>();
				}
				return __gamePlayObject;
			}
			set { __gamePlayObject = value; }
		}
		
		#region properties
		
		public enum nTransformState { None, Fixed, Transit }
		[SerializeField]
		private nTransformState _state;
		public nTransformState State
		{
			get { return _state; }
			// A state is entered only when the nodes it needs exist; otherwise the assignment is
			// ignored and the old state stays.
			set
			{
				if (_state != value)
				{
					switch (value)
					{
					    case nTransformState.Fixed:
							
							if(CurrentNode != null)
							{
							    _state = value;


								CurrentNode.State = Node.NodeState.Lock;
								_gamePlayObject.GlobalPosition = CurrentNode.transform.position;
							}
							
							break;
					    case nTransformState.Transit:
							
							if(Node1 !=null && Node2 !=null)
							{
								if (CurrentNode != null)
									CurrentNode.State = Node.NodeState.Free;
								
								Node1.State = Node.NodeState.Transit;
								Node2.State = Node.NodeState.Transit;

				                _state = value;

								// Entering Transit restarts progress at Node1 without moving the
								// object; a later RelativePosition assignment places it.
								_relativePosition = 0;
								_position = 0;
								
								_direction = Node2.transform.position - Node1.transform.position;
								_nodeLength = (Node2.transform.position - Node1.transform.position).magnitude;
							}
							
					        break;
						case nTransformState.None:
							_state = value;
							break;
					}
				}
			}
		}
		
		[SerializeField]
		private float _relativePosition;
		
		[SerializeField]
		private float _position;
		/// <summary>
		/// Distance along the segment. Setting it divides by NodeLength, so 1 on a length of 4
		/// gives a RelativePosition of 0.25.
		/// </summary>
		public float Position
		{
			get
			{
				return _position;
			}
			set
			{
				RelativePosition = value / NodeLength;
			}
		}

		[SerializeField]
		private Vector3 _direction;
		
		public Vector3 Direction
		{
			get { return _direction; }
		}
		
		[SerializeField]
		private float _nodeLength;
		
		public float NodeLength
		{
			get { return _nodeLength; }
		}
		
		public float RelativePosition
		{
			get { return _relativePosition; }
			set
			{
				
				// Ignored outside Transit; values are clamped to the range 0 to 1.
				if (_state != nTransformState.Transit)
					return;
				
				_relativePosition = Mathf.Clamp01(value);
				_position = _relativePosition * NodeLength;
				
				// Moves through GlobalPosition, so the object's PositionChanged event fires.
				_gamePlayObject.GlobalPosition = Node1.transform.position + _direction * _relativePosition;

				// An exact end value ends the transit: 1 lands on Node2 and 0 on Node1. The node
				// landed on is locked and the other one is freed.
				if(_relativePosition == 1)
				{
					CurrentNode = Node2;
					Node1.State = Node.NodeState.Free;
					Node2.State = Node.NodeState.Lock;

					State = nTransformState.Fixed;
				}
				else if(_relativePosition == 0)
				{
					CurrentNode = Node1;
					Node1.State = Node.NodeState.Lock;
					Node2.State = Node.NodeState.Free;
					
					State = nTransformState.Fixed;
				}
			}
		}
		
		public Node CurrentNode;
		public Node Node1;
		public Node Node2;
		#endregion
		
		#region Init
		
		void Awake()
		{
			_gamePlayObject = GetComponent<GameplayObject>();
			
			// Entering the serialized state through None reruns its setter logic when play starts.
			if (Application.isPlaying)
			{
				nTransformState st = _state;
				_state = nTransformState.None;
				State = st;
			}
		}
		
		#endregion
		
		#region Logick
		
		void Update()
		{			
			switch (State)
			{
				case nTransformState.None:
				break;
				
				case nTransformState.Fixed:
					
				    if (Application.isPlaying)
				    {
				        _gamePlayObject.GlobalPosition = CurrentNode.transform.position;
				    }
				    else
				    {
				        // In the editor the transform is moved directly, so no GameplayObject
				        // events fire.
				        transform.position = CurrentNode.transform.position;
				    }
					break;
					
				case nTransformState.Transit:
					
					break;
			}
		}
		
		#endregion
	}
}
