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
	readonly List<Component> links = new List<Component>();
	readonly GameObject goPrefabs;

	/// <summary>Array sizes by "Type.field" (or ".field" for any type).</summary>
	public Dictionary<string, int> sizes = new Dictionary<string, int>();

	/// <summary>Component types of prefab fields whose name does not say it ("prfX" holds an X).</summary>
	public Dictionary<string, Type[]> prefabs = new Dictionary<string, Type[]>();

	/// <summary>Components an object made for a field carries besides the field's type, by "Type.field"
	/// or by the field's type name; for an abstract field type the first one is the field's.</summary>
	public Dictionary<string, Type[]> with = new Dictionary<string, Type[]>
	{
		["UIScrollView"] = new[] { typeof(UIPanel) },	// NGUI: a scroll view requires its clipping panel
	};

	/// <summary>Shared scene objects by field name (the cameras): such a field gets this object, its
	/// transform or its component of the field's type.</summary>
	public Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	/// <summary>False: a cmpX field with no manager of its type stays empty (the scene has none).</summary>
	public bool makeLinks = true;

	/// <summary>Fields left empty, by "Type.field".</summary>
	public HashSet<string> skip = new HashSet<string>();

	/// <summary>Objects (and holders) whose name says they are shown only on demand start inactive.</summary>
	static readonly string[] arSTR_Hidden = { "Panel", "Popup", "Loading", "Invisible", "Badge" };

	/// <summary>Objects that start active although their name says panel, popup or loading, by "Type.field".</summary>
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

	/// <summary>A scene member: its fields are filled by Wire, and the others' cmpX fields link to it.</summary>
	public T Add<T>(string sPath) where T : Component
	{
		T c = Make(sPath).AddComponent<T>();
		members.Add(c);
		links.Add(c);
		return c;
	}

	public T Get<T>() where T : Component
	{
		return links.OfType<T>().FirstOrDefault();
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
				// what the inspector shows: public or [SerializeField], not [HideInInspector]
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)))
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
							ar.SetValue(Create(ft.GetElementType(), f.Name + i, sKey, c, iDepth, bPrefab), i);
					f.SetValue(c, ar);
				}
				else if (IsSceneType(ft) && (v == null || v is UnityEngine.Object uo && uo == null))
					f.SetValue(c, Create(ft, f.Name, sKey, c, iDepth, bPrefab));
			}
		}
	}

	static bool IsSceneType(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) || t == typeof(UnityEvent);
	}

	object Create(Type t, string sName, string sKey, Component owner, int iDepth, bool bPrefab)
	{
		if (t == typeof(UnityEvent))
			return new UnityEvent();
		if (t == typeof(GameObject) && sName.StartsWith("prf"))
			return Prefab(sName, sKey);
		if (named.TryGetValue(sName, out GameObject goNamed))
			return t == typeof(GameObject) ? goNamed : typeof(Transform).IsAssignableFrom(t) ? goNamed.transform : Comp(goNamed, t);
		bool bLink = sName.StartsWith("cmp") && typeof(Component).IsAssignableFrom(t);
		if (bLink && links.FirstOrDefault(m => t.IsInstanceOfType(m) && m != owner) is Component found)
			return found;
		// a template cannot hold scene objects: its manager links are set by the code that clones it
		if (bLink && (bPrefab || !makeLinks))
			return null;
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
		{
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
			asset.name = sName;
			return asset;
		}
		Type[] arWith = with.TryGetValue(sKey, out Type[] w) || with.TryGetValue(t.Name, out w) ? w : new Type[0];
		if (t.IsAbstract)
			t = arWith[0];
		GameObject go;
		// "xSelf" is a component of the owner's own object (twpSelf, lblSelf, trfSelf ...), but the
		// item image imgSelf is a child that the items show and hide
		if (sName.EndsWith("Self") && sName != "imgSelf" && t != typeof(GameObject) && (t != typeof(RectTransform) || owner.transform is RectTransform))
			go = owner.gameObject;
		else
		{
			go = t == typeof(RectTransform) ? new GameObject(sName, typeof(RectTransform)) : new GameObject(sName);
			go.transform.SetParent(owner.transform);
			if ((t == typeof(GameObject) || t == typeof(Transform)) && arSTR_Hidden.Any(sName.Contains) && !active.Contains(sKey))
				go.SetActive(false);
		}
		foreach (Type tw in arWith)
			if (tw != t && Comp(go, tw) == null)
				Join(go.AddComponent(tw), false, iDepth, bPrefab);
		if (t == typeof(GameObject))
			return go;
		if (typeof(Transform).IsAssignableFrom(t))
			return go.transform;
		return Comp(go, t) ?? Join(go.AddComponent(t), bLink, iDepth, bPrefab);
	}

	/// <summary>A component made for a field: own classes become members (filled by Wire), the
	/// others are filled at once; a sprite widget holds the placeholder art the scene gave it.</summary>
	Component Join(Component c, bool bLink, int iDepth, bool bPrefab)
	{
		if (bLink)
			links.Add(c);
		if (c is UI2DSprite ui2d)
			ui2d.sprite2D = new Sprite { name = c.name };
		if (c.GetType().Assembly != typeof(MonoBehaviour).Assembly && !bPrefab)
			members.Add(c);
		else if (iDepth < 4)
			Fill(c, iDepth + 1, bPrefab);
		return c;
	}

	/// <summary>The object's component of a type (the engine stand-in has only the generic form).</summary>
	public static Component Comp(GameObject go, Type t)
	{
		return (Component)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(t).Invoke(go, null);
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

/// <summary>NGUI's tween onFinished as a prefab wires it: calls the target's method once the tween
/// has run to its end (an effect going back to its pool).</summary>
public class TweenEnd : MonoBehaviour
{
	public UITweener tween;
	public MonoBehaviour target;
	public string sMethod;
	bool bPlaying;

	public static void Join(UITweener tween, MonoBehaviour target, string sMethod)
	{
		TweenEnd te = target.gameObject.AddComponent<TweenEnd>();
		te.tween = tween;
		te.target = target;
		te.sMethod = sMethod;
	}

	void Update()
	{
		if (tween.enabled)
			bPlaying = true;
		else if (bPlaying)
		{
			bPlaying = false;
			EngineLoop.Send(target, sMethod);
		}
	}
}
