// Stand-in for Unity 4's UnityEngine: MonoBehaviour (coroutines, Invoke, print).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// lifecycle state kept by the engine
		internal bool m_Awoken;
		internal bool m_OnEnableCalled;
		internal bool m_Started;
		// created while a scene is being built: no lifecycle until the build ends
		internal bool m_Pending;

		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			System.Reflection.MethodInfo m = Messages.FindMethod(GetType(), methodName, value, hasValue);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = null;
			try
			{
				routine = m.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return null;
			}
			if (routine == null)
				return null;
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		public void Invoke(string methodName, float time)
		{
			Coroutines.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Coroutines.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Coroutines.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Coroutines.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Coroutines.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Coroutines.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
