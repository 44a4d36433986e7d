// Stand-in for the Unity engine: coroutines (Coroutine, WaitForSeconds) and what they may wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal interface IEngineWait
	{
		bool keepWaiting { get; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// Runs the routine up to its next yield, unless what it waits on is not over yet.
		internal void Step()
		{
			if (frame == EngineHost.frameCount || Time.time < until || wait is IEngineWait w && w.keepWaiting)
				return;
			wait = null;
			while (true)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogError(ex);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						done = true;
						return;
					}
					continue;
				}
				if (e.Current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				if (e.Current is WaitForSeconds s)
					until = Time.time + s.seconds;
				else
					wait = e.Current;
				frame = EngineHost.frameCount;
				return;
			}
		}
	}
}
