// Builds a scene's objects as the scene file would: the managers at their names, and for every
// public or [SerializeField] field the scene would have filled: a link to the scene's manager of
// that type, or a new object named after the field (a widget, a panel, an art placeholder), row
// prefabs as templates under an inactive "Prefabs" holder, and arrays at the sizes the code indexes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public class SceneKit
{
	readonly List<Component> members = new List<Component>();
	readonly GameObject goPrefabs;

	/// <summary>Array sizes by "Type.field" (or ".field" for any type).</summary>
	public Dictionary<string, int> sizes = new Dictionary<string, int>();

	/// <summary>Component types of prefab fields whose name does not say it ("prfX" holds an X).</summary>
	public Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>();

	/// <summary>Fields left empty, by "Type.field".</summary>
	public HashSet<string> skip = new HashSet<string>();

	/// <summary>Objects that start active although their name says panel or popup, by "Type.field".</summary>
	public HashSet<string> active = new HashSet<string>();

	public SceneKit()
	{
		goPrefabs = new GameObject("Prefabs");
		goPrefabs.SetActive(false);
	}

	/// <summary>A new object at a path of names ("CharacterWrapper/Character"), parents made as needed.</summary>
	public static GameObject Make(string sPath, Transform parent = null)
	{
		GameObject go = null;
		foreach (string sName in sPath.Split('/'))
		{
			Transform t = parent == null ? GameObject.Find(sName)?.transform : parent.Find(sName);
			if (t == null)
			{
				go = new GameObject(sName);
				go.transform.SetParent(parent);
				t = go.transform;
			}
			go = t.gameObject;
			parent = t;
		}
		return go;
	}

	/// <summary>A scene member: its fields are filled by Wire, and others link to it.</summary>
	public T Add<T>(string sPath) where T : Component
	{
		T c = Make(sPath).AddComponent<T>();
		members.Add(c);
		return c;
	}

	public T Get<T>() where T : Component
	{
		return members.OfType<T>().FirstOrDefault();
	}

	/// <summary>Fills the empty fields of every member, and of what that creates.</summary>
	public void Wire()
	{
		for (int i = 0; i < members.Count; i++)
			Fill(members[i], 0, false);
	}

	void Fill(Component c, int iDepth, bool bPrefab)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsInitOnly)
					continue;
				string sKey = t.Name + "." + f.Name;
				if (skip.Contains(sKey))
					continue;
				object v = f.GetValue(c);
				Type ft = f.FieldType;
				if (ft.IsArray && IsSceneType(ft.GetElementType()))
				{
					Array ar = (Array)v;
					int n = sizes.TryGetValue(sKey, out int s) || sizes.TryGetValue("." + f.Name, out s) ? s : ar?.Length ?? 0;
					if (ar == null || ar.Length < n)
					{
						Array grown = Array.CreateInstance(ft.GetElementType(), n);
						ar?.CopyTo(grown, 0);
						ar = grown;
					}
					for (int i = 0; i < ar.Length; i++)
						if (ar.GetValue(i) == null || ar.GetValue(i) is UnityEngine.Object o && o == null)
							ar.SetValue(Create(ft.GetElementType(), f.Name + i, sKey, c, iDepth, i, bPrefab), i);
					f.SetValue(c, ar);
				}
				else if (IsSceneType(ft) && (v == null || v is UnityEngine.Object uo && uo == null))
					f.SetValue(c, Create(ft, f.Name, sKey, c, iDepth, -1, bPrefab));
			}
		}
	}

	static bool IsSceneType(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) || t == typeof(UnityEvent);
	}

	object Create(Type t, string sName, string sKey, Component owner, int iDepth, int index, bool bPrefab)
	{
		if (t == typeof(UnityEvent))
			return new UnityEvent();
		if (t == typeof(GameObject) && sName.StartsWith("prf"))
			return Prefab(sName, sKey);
		if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform) && t != typeof(RectTransform))
		{
			List<Component> found = members.Where(m => t.IsInstanceOfType(m) && m != owner).ToList();
			if (found.Count > 0 && (index < 0 || index < found.Count))
				return found[Math.Max(index, 0)];
		}
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
			asset.name = sName;
			return asset;
		}
		GameObject go = t == typeof(RectTransform) ? new GameObject(sName, typeof(RectTransform)) : new GameObject(sName);
		go.transform.SetParent(owner.transform);
		if ((sName.Contains("Panel") || sName.Contains("Popup")) && !active.Contains(sKey))
			go.SetActive(false);
		if (t == typeof(GameObject))
			return go;
		if (typeof(Transform).IsAssignableFrom(t))
			return go.transform;
		Component c = go.AddComponent(t);
		if (t.Assembly != typeof(MonoBehaviour).Assembly && !bPrefab)
			members.Add(c);
		else if (iDepth < 4)
			Fill(c, iDepth + 1, bPrefab);
		return c;
	}

	GameObject Prefab(string sName, string sKey)
	{
		GameObject go = new GameObject(sName.Substring(3));
		go.transform.SetParent(goPrefabs.transform);
		if (!prefabs.TryGetValue(sKey, out Type[] arType))
		{
			Type t = typeof(ConnectDBMgr).Assembly.GetType(sName.Substring(3));
			arType = t == null ? new Type[0] : new[] { t };
		}
		foreach (Type t in arType)
			Fill(go.AddComponent(t), 1, true);
		return go;
	}
}
