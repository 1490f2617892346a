/*
 * Maps the names A and B to Unity joystick button key names and answers held, pressed and released
 * queries through Input. The last enabled instance can be reached through main, which is cleared
 * on disable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XBoxController : MonoBehaviour
{
	public static XBoxController main;
	
	Dictionary<string, String> buttonDict;
	
	void OnEnable()
	{
		main = this;
		
		buttonDict = new Dictionary<string, string>();
		buttonDict["A"] = "joystick button 16";
		buttonDict["B"] = "joystick button 17";
	}
	
	void OnDisable()
	{
		main = null;
	}
	
	public bool GetButton(string name)
	{
		// Unknown names are logged and return false rather than throwing.
		if(buttonDict.ContainsKey(name))
		{
			return Input.GetKey(buttonDict[name]);
		}
		else
		{
			Debug.Log ("Didn't find XBox Controller Button named: " + name);
			return false;
		}
	}
	
	public bool GetButtonDown(string name)
	{
		if(buttonDict.ContainsKey(name))
		{
			return Input.GetKeyDown(buttonDict[name]);
		}
		else
		{
			Debug.Log ("Didn't find XBox Controller Button named: " + name);
			return false;
		}
	}
	
	public bool GetButtonUp(string name)
	{
		if(buttonDict.ContainsKey(name))
		{
			return Input.GetKeyUp(buttonDict[name]);
		}
		else
		{
			Debug.Log ("Didn't find XBox Controller Button named: " + name);
			return false;
		}	
	}
	
	
	public float GetAxis(string name)
	{
		// Axis names go straight to Input.GetAxis without using the button map.
		return Input.GetAxis(name);
	}
}
