// Stand-in for the Unity engine's coroutines: started with an IEnumerator or by name, nested, stopped by name or all,
// resumed after Update (null, WaitForSeconds, a nested coroutine) or at the end of the frame (WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeTime;
		internal bool done;
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner == (object)owner && match(c))
				{
					c.done = true;
					running.Remove(c);
				}
			}
		}

		internal static void Clear()
		{
			running.Clear();
		}

		/// <summary>
		/// Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
		/// </summary>
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || !running.Contains(c))
				{
					continue;
				}
				object w = c.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame)
				{
					ready = endOfFrame;
				}
				else if (endOfFrame)
				{
					ready = false;
				}
				else if (w is WaitForSeconds)
				{
					ready = Time.time + 1e-4f >= c.resumeTime;
				}
				else if (w is Coroutine)
				{
					ready = ((Coroutine)w).done;
				}
				else
				{
					ready = true;
				}
				if (ready)
				{
					Step(c);
				}
			}
		}

		/// <summary>
		/// Runs the coroutine to its next yield.
		/// </summary>
		private static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (Object.IsNull(c.owner))
				{
					Finish(c);
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				c.waitFor = y;
				if (y is WaitForSeconds)
				{
					c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				}
				return;
			}
		}

		private static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}
	}
}
