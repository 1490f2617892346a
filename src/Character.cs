using UnityEngine;

/// <summary>
/// Instance of a character, which has a model, texture, name, and stats.
/// </summary>
public class Character : ScriptableObject
{
	public Texture2D bodyTexture;
	public int id = 1000, cost = 500;
	public string playerName = "Base", teamName = "Base";

	public int speed = 50, agression = 50, accuracy = 50;
}
