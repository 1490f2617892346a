/*
 * Provides static helpers shared by the UI. These cover launch checks over PlayerPrefs, recursive
 * setters that walk a transform and all its descendants, component and name lookups, and parsing
 * with the invariant culture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Utilityx : MonoBehaviour {

	public static bool FirstLaunchOfTheDay() {
		int lastLaunchDate = PlayerPrefs.GetInt("LastLaunchDate",0);
		// Compared as yyyymmdd, as GlobalManagers writes it, e.g. 20260305 for 5 March 2026. This
		// method only reads the key; an unset key reads 0 and returns true.
		int today = DateTime.Today.Year * 10000 + DateTime.Today.Month * 100 + DateTime.Today.Day;
		return !(today == lastLaunchDate);
	}

	/// <summary>
	/// Returns true until a non-zero FirstLaunch value is stored; nothing here writes it.
	/// </summary>
	public static bool FirstLaunch () {
		return PlayerPrefs.GetInt("FirstLaunch",0) == 0;
	}
	
	/// <summary>
	/// Walks every descendant depth-first and writes the enabled flag only when it differs.
	/// </summary>
	public static void SetVisibility (Transform trans, bool visible) {
		if (trans.GetComponent<Renderer>()) {
			if (trans.GetComponent<Renderer>().enabled != visible) {
				trans.GetComponent<Renderer>().enabled = visible;
			}
		}
		foreach (Transform t in trans) {
			SetVisibility(t,visible);
		}
	}

	public static void SetLayer (Transform trans, int layer) {
		trans.gameObject.layer = layer;
		foreach (Transform t in trans) {
			SetLayer(t,layer);
		}
	}

	public static void SetColor (Transform trans, Color color) {
		if (trans.GetComponent<Renderer>()) {
			// Renderer.material gives the renderer its own material instance, so other objects
			// sharing that material keep their colour.
			trans.GetComponent<Renderer>().material.color = color;
		}
		foreach (Transform t in trans) {
			SetColor(t,color);
		}
	}

	public static void SetCollider (Transform trans, bool enabled)
	{
		if (trans.GetComponent<Collider>()) {
			trans.GetComponent<Collider>().enabled = enabled;
		}
		foreach (Transform t in trans) {
			SetCollider(t,enabled);
		}
	}

	public static void EmitRecursively (Transform trans, bool emit)
	{
		if (trans.GetComponent<ParticleSystem>()) {
			if (emit) {
				trans.GetComponent<ParticleSystem>().Play();
			}
			else {
				trans.GetComponent<ParticleSystem>().Stop();
			}
		}
		foreach (Transform t in trans) {
			EmitRecursively(t,emit);
		}
	}

	/// <summary>
	/// Checks g first, then each parent up to the root, and returns null if none has T.
	/// </summary>
	public static T GetComponentUpwardsFrom<T>(GameObject g) where T:Component {
		T component;
		Transform trans = g.transform;
		do
		{
			component = GetComponentFrom<T>(trans);
			if (component != null)
			{
				break;
			}
			trans = trans.parent;
		}
		while (trans != null);
		return component;
	}

	public static T GetComponentFrom<T>(GameObject g) where T:Component
	{
		return (T)g.GetComponent(typeof(T));
	}
	public static T GetComponentFrom<T>(Component c) where T:Component
	{
		return (T)c.GetComponent(typeof(T));
	}

	public static T[] GetComponentsInChildrenFrom<T>(GameObject g) where T:Component
	{
		return ConvertObjectArray<T>(g.GetComponentsInChildren(typeof(T)));
	}
	
	/// <summary>
	/// Each element is cast to T, so an element of another type throws InvalidCastException.
	/// </summary>
	public static T[] ConvertObjectArray<T>(UnityEngine.Object[] objects)
		where T : UnityEngine.Object {
		return Array.ConvertAll<UnityEngine.Object,T>(objects,
      (UnityEngine.Object o) => {
        return (T)o;
      });
	}

	public static Transform FindTransform (Transform trans, string name) {
		if (trans.name == name) {
			return trans;
		}
		// GetComponentsInChildren includes trans itself and skips inactive children; the first
		// exact, case-sensitive name match in that order wins.
		Transform[] children = trans.GetComponentsInChildren<Transform>();
		foreach (Transform child in children) {
			if (child.name == name) {
				return child;
			}
		}
		return null;
	}

	public static Transform FindTransformContaining (Transform trans, string name) {
		// Matches a case-insensitive substring; for example, "btn" matches "PlayBtn".
		if (trans.name.ToLower().Contains(name.ToLower())) {
			return trans;
		}
		Transform[] children = trans.GetComponentsInChildren<Transform>();
		foreach (Transform child in children) {
			if (child.name.ToLower().Contains(name.ToLower())) {
				return child;
			}
		}
		return null;
	}

	public static Transform[] FindTransformsContaining (Transform trans, string name) {
		List<Transform> list = new List<Transform>();
		if (trans.name.ToLower().Contains(name.ToLower())) {
			list.Add(trans);
		}
		Transform[] children = trans.GetComponentsInChildren<Transform>();
		foreach (Transform child in children) {
			if (child.name.ToLower().Contains(name.ToLower())) {
				list.Add(child);
			}
		}
		return list.ToArray();
	}

	public static T ReplaceComponent<T> (GameObject g) where T:Component {
		T oldC = g.GetComponent<T>();
		// Destroy takes effect at the end of the frame, so the old and new components both exist
		// until then.
		Destroy(oldC);
		return g.AddComponent<T>();
	}

	public static void RemoveComponent <T> (GameObject g) where T:Component {
		T oldC = g.GetComponent<T>();
		if (oldC) {
			Destroy(oldC);
		}
	}

	public static int ActiveChildCount (Transform t) {
		int count = 0;
		// Enumerating a Transform visits only direct children, so grandchildren are not counted.
		foreach (Transform elem in t) {
			// We don't count active because that has to do with the local activity state
			if (elem.gameObject.activeInHierarchy) {
				count ++;
			}
		}
		return count;
	}

	public static float DeltaTime () {
		// Gives unscaled frame time; for example, deltaTime 0.008 at timeScale 0.5 returns 0.016.
		return Time.deltaTime / Time.timeScale;
	}
	
	public static int ParseInt (string value) {
		// This is used so that we don't get errors parsing ints on their inplementation that
		// doesn't use commas... D'oh!
		return int.Parse(value,System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
	}
	
	public static float ParseFloat (string value) {
		// Reads a period as the decimal point whatever the device culture, so "1.5" parses to 1.5.
		return float.Parse(value,System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
	}
	
	public static string Truncate (string value, int maxLength) {
	    // For example, Truncate("abcdef", 3) returns "abc"; a string no longer than maxLength is
	    // returned as is.
	    return value.Length <= maxLength ? value : value.Substring(0, maxLength);
	}
}
