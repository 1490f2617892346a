/*
 * Serializable records for teams, shoes, balls and dunks. Each has an id, display id, level, name,
 * cost and rare flag, plus its own stats or assets. Any field a constructor does not set keeps its
 * initializer default.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Team
{
	public int id = 1000;
	public int displayID = 1;
	public int level = 0;
	public string name = string.Empty;
	/// <summary>
	/// Two entries, both 0. The constructor does not set them, and it leaves flagMat, logoTex and
	/// locationName unset too.
	/// </summary>
	public int[] players = new int[2];
	public int cost = 1000;
	public Color color = Color.white;
	public bool rareItem = false;
	public Material flagMat;
	public Texture2D logoTex;
	public string locationName;
	
	/// <summary>
	/// The parameters take cost before level, unlike the field order.
	/// </summary>
	public Team(int i, int d, string n, int c, int l, bool rare)
	{
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = rare;
	}
}

[System.Serializable]
public class Shoes
{
	public int id = 1000;
	public int displayID = 1;
	public int level = 0;
	
	public string name = string.Empty;
	
	public int cost = 200;
	
	public bool rareItem = false;
	
	public float dunkAbility;
	public float stealAbility;
	public float speedAbility;
	
	/// <summary>
	/// Keeps every initializer default: id 1000, displayID 1, level 0, cost 200, no rare flag and
	/// abilities of 0.
	/// </summary>
	public Shoes() {} // Default Constructor
	
	public Shoes(int i, int d, string n, int c, int l, bool rare, float dunk, float steal, float speed)
	{
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = rare;
		dunkAbility = dunk;
		stealAbility = steal;
		speedAbility = speed;
	}
}


[System.Serializable]
public class BallItem
{
	public int id = 1000;
	public int displayID = 1;
	public int level = 0;
	public string name = string.Empty;
	
	public int cost = 200;
	public bool rareItem = false;
	
	public float shooting2PtAbility;
	public float shooting3PtAbility;
	
	public BallItem(int i, int d, string n, int c, int l, bool r, float two, float three)
	{
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = r;
		
		shooting2PtAbility = two;
		shooting3PtAbility = three;
	}
}




[System.Serializable]
public class Dunk
{
	public int id = 1000;
	public int displayID = 1;
	public int level = 0;
	public string name = string.Empty;
	public int cost = 200;
	public bool rareItem = false;
	public Material dunkMat;
	
	/// <summary>
	/// Leaves id 1000 and cost 200 as defaults, and dunkMat null.
	/// </summary>
	public Dunk() {} // Default Constructor
	
	public Dunk(int i, int d, string n, int c, int l, bool r, Material m)
	{
		id = i;
		displayID = d;
		name = n;
		cost = c;
		level = l;
		rareItem = r;
		dunkMat = m;
	}
}
