/*
 * A point that nTransform objects sit on or travel between, marked Free, Lock or Transit, with a
 * list of neighbouring nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using EscapeEngine;
using Utilities;

namespace EscapeEngine
{
	public class Node : MonoBehaviour
	{
		#region properties
		
		public enum NodeState { Free, Lock, Transit }
		
		public NodeState State;
		
		public List<Node> RelatedNodes = new List<Node>();
		
		#endregion
	}
}
