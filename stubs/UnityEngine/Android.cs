// Stands in for Unity's Android Java bridge (AndroidJavaObject/AndroidJavaClass/AndroidJNI) and, behind it,
// the device and the game's notification plugin. Calls whose result the callers need answer from recorded
// state (scheduled notifications, installed packages); all other calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// One notification scheduled through the plugin's SendNotification.
		public class Notification
		{
			public int id;
			public long tick;
			public string ticker, title, msg;
		}

		// The scheduled notifications by id (tests read it).
		public static readonly SortedDictionary<int, Notification> notifications = new SortedDictionary<int, Notification>();
		// Package names of the apps installed on the device (empty by default; tests fill it).
		public static readonly List<string> installedPackages = new List<string>();
		static int iLastId;

		readonly string sClass;
		readonly object oValue;

		internal AndroidJavaObject(string className, object value = null)
		{
			sClass = className;
			oValue = value;
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return As<FieldType>(Run(fieldName, null));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return As<FieldType>(Run(fieldName, null));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Run(methodName, args));
		}

		public void Call(string methodName, params object[] args)
		{
			Run(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return As<ReturnType>(Run(methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Run(methodName, args);
		}

		public void Dispose()
		{
		}

		static T As<T>(object o)
		{
			return o is T t ? t : default(T);
		}

		object Run(string sName, object[] args)
		{
			// by the class's short name and the member
			switch (sClass.Substring(sClass.LastIndexOf('.') + 1) + "." + sName)
			{
				case "UnityPlayer.currentActivity":
					return new AndroidJavaObject("android.app.Activity");
				case "Activity.getPackageManager":
					return new AndroidJavaObject("android.content.pm.PackageManager");
				case "PackageManager.getInstalledPackages":
					return new AndroidJavaObject("java.util.List", installedPackages.ConvertAll(p => new AndroidJavaObject("android.content.pm.PackageInfo", p)));
				case "List.size":
					return ((List<AndroidJavaObject>)oValue).Count;
				case "List.get":
					return ((List<AndroidJavaObject>)oValue)[(int)args[0]];
				case "PackageInfo.packageName":
					return oValue;
				case "NotifyActivity.SendNotification":
					Notification n = new Notification { id = ++iLastId, tick = (long)args[0], ticker = (string)args[1], title = (string)args[2], msg = (string)args[3] };
					notifications[n.id] = n;
					return n.id;
				case "NotifyActivity.CancelNotification":
					foreach (int id in (int[])args[0])
					{
						notifications.Remove(id);
					}
					return null;
				case "NotifyActivity.CancelNotificationAll":
					notifications.Clear();
					return null;
			}
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
