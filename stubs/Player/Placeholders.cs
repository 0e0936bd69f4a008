// Stand-in Unity player (host): what an editor scene holds for serialized fields that no builder sets.
// Every public reference field left null gets a blank placeholder (a child GameObject named after the
// field, with that component), arrays and lists become empty, strings "", [Serializable] classes are made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Placeholders
{
	const int MaxDepth = 4;
	static readonly HashSet<(object, string)> s_KeepNull = new HashSet<(object, string)>();

	// Fields that the scene leaves empty on purpose.
	public static void KeepNull(object owner, params string[] fields)
	{
		foreach (string f in fields) s_KeepNull.Add((owner, f));
	}

	// Fills the named fields of owner with placeholders under holder (a part of the screen shown and hidden together).
	public static void FillUnder(Component owner, GameObject holder, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = owner.GetType().GetField(name);
			f.SetValue(owner, Value(f.FieldType, name, f.GetValue(owner), holder, 0));
		}
	}

	// Fills every component under root (root included).
	public static void FillTree(GameObject root)
	{
		List<Component> all = new List<Component>();
		Collect(root, all);
		foreach (Component c in all) Fill(c, c.gameObject, 0);
	}

	static void Collect(GameObject go, List<Component> all)
	{
		all.AddRange(go.GetComponents<MonoBehaviour>());
		for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, all);
	}

	static void Fill(object owner, GameObject holder, int depth)
	{
		for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
		{
			if (t.Assembly.GetName().Name != "Assembly-CSharp") continue;	// engine and NGUI fields keep their own defaults
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || s_KeepNull.Contains((owner, f.Name))) continue;
				object v = f.GetValue(owner);
				object filled = Value(f.FieldType, f.Name, v, holder, depth);
				if (!ReferenceEquals(filled, v)) f.SetValue(owner, filled);
			}
		}
	}

	static object Value(Type t, string name, object v, GameObject holder, int depth)
	{
		bool isNull = v == null || (v is Object && (Object)v == null);
		if (t == typeof(string)) return v ?? "";
		if (t == typeof(GameObject)) return isNull ? Child(holder, name) : v;
		if (typeof(Component).IsAssignableFrom(t))
		{
			if (!isNull || t.IsAbstract || depth >= MaxDepth) return v;
			GameObject go = Child(holder, name);
			Component c = t == typeof(Transform) ? go.transform : go.AddComponent(t);
			if (c is LMHMessageBox) Scenes.MessageBox((LMHMessageBox)c);
			Fill(c, go, depth + 1);
			return c;
		}
		if (typeof(Object).IsAssignableFrom(t)) return isNull ? Asset(t, name) ?? v : v;
		if (t.IsArray)
		{
			Array a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
			for (int i = 0; i < a.Length; i++) FillElement(a.GetValue(i), holder, depth);
			return a;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList l = (IList)v ?? (IList)Activator.CreateInstance(t);
			foreach (object e in l) FillElement(e, holder, depth);
			return l;
		}
		if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
			&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
		{
			object o = v ?? Activator.CreateInstance(t);
			Fill(o, holder, depth + 1);
			return o;
		}
		return v;
	}

	static void FillElement(object e, GameObject holder, int depth)
	{
		if (e != null && !(e is Object) && e.GetType().IsClass && e.GetType().IsDefined(typeof(SerializableAttribute), false))
			Fill(e, holder, depth + 1);
	}

	// A blank asset of the kind the field holds.
	public static Object Asset(Type t, string name)
	{
		if (t == typeof(TextAsset)) return new TextAsset(name, new byte[0]);
		if (t == typeof(Sprite)) return new Sprite(name, new Rect(0, 0, 8, 8));
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(8, 8);
		if (t == typeof(Material)) return new Material(name);
		if (t == typeof(Font)) return new Font(name);
		if (t == typeof(PhysicsMaterial2D)) return new PhysicsMaterial2D(name);
		if (t == typeof(AudioClip)) return new AudioClip(name, 0f);
		return null;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
