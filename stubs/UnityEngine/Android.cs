// Stand-in for Unity 4's UnityEngine: the Android bridge (AndroidJavaClass/Object) and the stand-in activity with the sign-in SDK's answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
		static StandInActivity s_Activity;

		internal string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		internal virtual void OnCall(string methodName, object[] args)
		{
		}

		/// <summary>
		/// No Java code ever runs here. A string result is "", an AndroidJavaObject result is an
		/// empty object, and anything else is default, where Unity returns what the Java method or
		/// field gave.
		/// </summary>
		static T Default<T>()
		{
			if (typeof(T) == typeof(string))
				return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("");
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			OnCall(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			OnCall(methodName, args);
			return Default<ReturnType>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Default<ReturnType>();
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Default<FieldType>();
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == UnityPlayerClass && fieldName == "currentActivity" && typeof(FieldType).IsAssignableFrom(typeof(StandInActivity)))
			{
				if (s_Activity == null)
					s_Activity = new StandInActivity();
				return (FieldType)(object)s_Activity;
			}
			return Default<FieldType>();
		}

		public void SetStatic<FieldType>(string fieldName, FieldType val)
		{
		}

		/// <summary>
		/// This releases nothing, unlike Unity, which frees the Java reference here.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	// the game's Android activity with the sign-in SDK: answers come back by UnitySendMessage
	// on the next frame; billing calls are never paid; inviteFriends and requestBrag are only
	// logged; every other call does nothing
	internal sealed class StandInActivity : AndroidJavaObject
	{
		public StandInActivity() : base("com.unity3d.player.UnityPlayerActivity")
		{
		}

		internal override void OnCall(string methodName, object[] args)
		{
			string uid = EngineHost.AccountUid;
			if (methodName == "login")
			{
				if (!string.IsNullOrEmpty(EngineHost.FacebookUser))
				{
					string[] user = EngineHost.FacebookUser.Split(new char[] { ':' }, 2);
					EngineHost.Later(delegate { Send("loginCallback", "{\"isLogin\":1,\"loginType\":\"FB_LOGIN\",\"uid\":" + Quote(uid) + ",\"facebookID\":" + Quote(user[0]) + ",\"facebookName\":" + Quote(user[1]) + "}"); });
				}
				else if (string.IsNullOrEmpty(uid))
					EngineHost.Later(delegate { SendLogin("QUICK_LOGIN", ""); });
				else
					EngineHost.Later(delegate { SendLogin("WELVEVIO_LOGIN", uid); });
			}
			else if (methodName == "accountSetting")
			{
				// the account picked in the SDK's own screen; the SDK stays signed in with it
				if (!string.IsNullOrEmpty(EngineHost.LinkUid))
					uid = EngineHost.AccountUid = EngineHost.LinkUid;
				if (!string.IsNullOrEmpty(uid))
					EngineHost.Later(delegate { SendLogin("WELVEVIO_LOGIN", uid); });
			}
			else if (methodName == "requestFriends")
			{
				List<string> friends = new List<string>();
				foreach (string friend in (EngineHost.FacebookFriends ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] f = friend.Split(new char[] { ':' }, 2);
					friends.Add("{\"uid\":" + Quote(f[0]) + ",\"name\":" + Quote(f[1]) + ",\"is_app_user\":\"True\"}");
				}
				EngineHost.Later(delegate { Send("callbackFacebookList", "[" + string.Join(",", friends) + "]"); });
			}
			else if (methodName == "inviteFriends" || methodName == "requestBrag")
			{
				Debug.Log("sign-in SDK: " + methodName + " " + string.Join(" ", args));
			}
		}

		static string Quote(string text)
		{
			return "\"" + (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		static void SendLogin(string loginType, string uid)
		{
			Send("loginCallback", "{\"isLogin\":1,\"loginType\":\"" + loginType + "\",\"uid\":" + Quote(uid) + "}");
		}

		static void Send(string method, string json)
		{
			MonoBehaviour[] all = Engine.s_Behaviours.ToArray();
			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].GetType().Name == "WelvevioCallback" && !all[i].m_Destroyed && all[i].gameObject.activeInHierarchy)
				{
					all[i].gameObject.SendMessage(method, json);
					return;
				}
			}
			Debug.LogError("UnitySendMessage " + method + ": no active object carries WelvevioCallback");
		}
	}
}
