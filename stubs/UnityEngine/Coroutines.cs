// Stand-in for Unity 4's UnityEngine: coroutines, yield instructions and Invoke timers.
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
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		/// <summary>
		/// Only 0 or 1 here; Unity reports fractional progress while loading.
		/// </summary>
		public float progress
		{
			get { return m_IsDone ? 1f : 0f; }
		}

		public int priority;
		public bool allowSceneActivation = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		// what the routine waits on; m_WaitUntil for WaitForSeconds
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_StepFrame;

		internal Coroutine()
		{
		}
	}

	internal static class Coroutines
	{
		static List<Coroutine> s_Running = new List<Coroutine>();
		static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		class InvokeEntry
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Due;
			public float m_Repeat;
		}

		internal static void Reset()
		{
			s_Running.Clear();
			s_Invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner == null || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			s_Running.Add(c);
			Step(c);
			return c;
		}

		// runs the routine up to its next yield
		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			c.m_StepFrame = Time.frameCount;
			if (!more)
			{
				Finish(c);
				return;
			}
			object wait = c.m_Routine.Current;
			if (wait is IEnumerator)
				wait = Start(c.m_Owner, (IEnumerator)wait, null);
			c.m_Wait = wait;
			if (wait is WaitForSeconds)
				c.m_WaitUntil = Time.time + ((WaitForSeconds)wait).m_Seconds;
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Running.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.m_Wait;
			if (c.m_StepFrame >= Time.frameCount)
				return false;
			if (w == null)
				return true;
			if (w is WaitForSeconds)
				return Time.time >= c.m_WaitUntil;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is WWW)
				return ((WWW)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).m_Done;
			// Any other yield value, WaitForEndOfFrame and WaitForFixedUpdate included, resumes on
			// the next frame's pass; Unity resumes those at the end of the same frame or after the
			// next physics step.
			return true;
		}

		// once a frame, after Update
		internal static void Run()
		{
			Coroutine[] running = s_Running.ToArray();
			for (int i = 0; i < running.Length; i++)
			{
				Coroutine c = running[i];
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy)
				{
					Finish(c);
					continue;
				}
				if (Ready(c))
					Step(c);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			Coroutine[] running = s_Running.ToArray();
			for (int i = 0; i < running.Length; i++)
			{
				if ((object)running[i].m_Owner == owner && running[i].m_MethodName == methodName)
					Finish(running[i]);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			Coroutine[] running = s_Running.ToArray();
			for (int i = 0; i < running.Length; i++)
			{
				if ((object)running[i].m_Owner == owner)
					Finish(running[i]);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.m_Owner = owner;
			e.m_Method = methodName;
			e.m_Due = Time.time + time;
			e.m_Repeat = repeatRate;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			s_Invokes.RemoveAll(delegate(InvokeEntry e)
			{
				return (object)e.m_Owner == owner && (methodName == null || e.m_Method == methodName);
			});
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			for (int i = 0; i < s_Invokes.Count; i++)
			{
				InvokeEntry e = s_Invokes[i];
				if ((object)e.m_Owner == owner && (methodName == null || e.m_Method == methodName))
					return true;
			}
			return false;
		}

		// once a frame, after Update: calls the timers that are due
		internal static void RunInvokes()
		{
			InvokeEntry[] invokes = s_Invokes.ToArray();
			for (int i = 0; i < invokes.Length; i++)
			{
				InvokeEntry e = invokes[i];
				if (e.m_Owner.m_Destroyed)
				{
					s_Invokes.Remove(e);
					continue;
				}
				if (Time.time < e.m_Due || !s_Invokes.Contains(e))
					continue;
				if (e.m_Repeat > 0f)
					e.m_Due += e.m_Repeat;
				else
					s_Invokes.Remove(e);
				System.Reflection.MethodInfo m = Messages.FindMethod(e.m_Owner.GetType(), e.m_Method, null, false);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.m_Owner.GetType().Name + "." + e.m_Method + " couldn't be called.");
					continue;
				}
				Engine.Call(e.m_Owner, m, null);
			}
		}

		internal static void StopDestroyed(MonoBehaviour owner)
		{
			StopAll(owner);
			CancelInvoke(owner, null);
		}
	}
}
