// Scene building: what the engine's editor would have stored in a scene file, made in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Build
{
	public const int UILayer = 5, ScratchLayer = 12;
	public static int buttonSlot;

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// Adds a component and gives its unset art and sound fields blank placeholders (see Fill).
	public static T Add<T>(GameObject g) where T : Component {
		return (T)Add(g, typeof(T));
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component {
		return Add<T>(Obj(name, parent, x, y, z));
	}

	public static Renderer Visual(GameObject g) {
		Renderer r = g.GetComponent<Renderer>() ?? g.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material((Shader)null);
		return r;
	}

	// Public fields still unset get blank placeholders: clips, textures, materials, curves, sounds, texts,
	// renderers, particles, lights and part transforms as children named after the field, empty lists and
	// arrays. Fields that point at other objects of the scene (game objects, scripts) are set by the scene.
	public static void Fill(Component c) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.IsInitOnly || f.DeclaringType.Namespace == "UnityEngine") continue;
			object v = f.GetValue(c);
			Type t = f.FieldType;
			if (t == typeof(AnimationCurve)) { if (v == null) f.SetValue(c, AnimationCurve.Linear(0, 0, 1, 1)); continue; }
			if (v != null && !(v is UnityEngine.Object && !(UnityEngine.Object)v)) continue;
			object p = Placeholder(c, f.Name, t);
			if (p != null) f.SetValue(c, p);
		}
	}

	static object Placeholder(Component c, string name, Type t) {
		if (t == typeof(AudioClip)) return new AudioClip { name = name };
		if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(1, 1) { name = name };
		if (t == typeof(Material)) return new Material((Shader)null) { name = name };
		if (t == typeof(AudioSource)) return c.GetComponent<AudioSource>() ?? c.gameObject.AddComponent<AudioSource>();
		if (t == typeof(AudioCrumb) || t == typeof(CCText) || t == typeof(ParticleSystem) || t == typeof(Light)) {
			GameObject g = Obj(name, c.transform);
			if (t == typeof(CCText)) Visual(g);
			return Add(g, t);
		}
		if (t == typeof(Renderer) || t == typeof(MeshRenderer)) return Visual(Obj(name, c.transform));
		if (t == typeof(Transform)) { GameObject g = Obj(name, c.transform); Visual(g); return g.transform; }
		if (t == typeof(Collider)) return c.GetComponent<Collider>() ?? c.gameObject.AddComponent<BoxCollider>();
		if (t.IsArray) {
			Type e = t.GetElementType();
			int n = e == typeof(Texture2D) ? 2 : e == typeof(AudioCrumb) ? 5 : e == typeof(AudioClip) ? 1 : 0;
			Array a = Array.CreateInstance(e, n);
			for (int i = 0; i < n; i++) a.SetValue(Placeholder(c, name + i, e), i);
			return a;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		return null;
	}

	static Component Add(GameObject g, Type t) {
		Component comp = g.AddComponent(t);
		Fill(comp);
		return comp;
	}

	// A pressable button: a collider on the UI layer at a screen spot of its own, so a tap by name
	// reaches it and nothing else.
	public static UIButton Button(Transform parent, string name, GameObject target, string message) {
		return Button<UIButton>(parent, name, target, message);
	}

	// Buttons under parent named after their messages: "DonePressed" or "DoneButtonPressed" is "Done Button".
	public static void Buttons(Transform parent, GameObject target, params string[] messages) {
		foreach (string m in messages) Button(parent, m.Replace("ButtonPressed", "Pressed").Replace("Pressed", " Button"), target, m);
	}

	public static T Button<T>(Transform parent, string name, GameObject target, string message) where T : UIButton {
		T b = Pressable(parent, name).AddComponent<T>();
		b.target = target;
		b.messageName = message;
		Fill(b);
		return b;
	}

	// Something to press: a collider on the UI layer at a screen spot of its own.
	public static GameObject Pressable(Transform parent, string name) {
		int slot = buttonSlot++;
		GameObject g = Obj(name, null);
		g.transform.position = new Vector3(-8.4f + (slot % 18) * 0.95f, -4.5f + (slot / 18 % 10) * 0.95f, 10f);
		g.transform.SetParent(parent, true);
		g.layer = UILayer;
		Visual(g);
		g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
		return g;
	}

	public static CCText Text(Transform parent, string name, string text = "") {
		GameObject g = Obj(name, parent);
		Visual(g);
		CCText t = Add<CCText>(g);
		t.Text = text;
		return t;
	}

	// A screen: a UIScreen (or subclass) under parent, shown and hidden with its renderers.
	public static T Screen<T>(string name, Transform parent = null) where T : Component {
		GameObject g = Obj(name, parent);
		Visual(g);
		return Add<T>(g);
	}

	public static Camera Camera(string name, string tag, Vector3 pos, Quaternion rot, bool ortho) {
		GameObject g = Obj(name);
		g.tag = tag;
		g.transform.position = pos;
		g.transform.rotation = rot;
		Camera cam = g.AddComponent<Camera>();
		cam.orthographic = ortho;
		return cam;
	}
}
