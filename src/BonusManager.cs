/*
 * Keeps a list of named score bonuses, created in Awake and emptied by Reset. Bonuses with the
 * same name add up in a single entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScoreBonus
{
	public string name;
	public int amount;
	
	public ScoreBonus(string n, int a)
	{
		name = n;
		amount = a;
	}
}

public class BonusManager : SingletonScript<BonusManager>
{
	private List<ScoreBonus> bonuses;
	
	public List<ScoreBonus> Bonuses
	{
		get
		{
			return bonuses;
		}
	}
	
	void Awake()
	{
		bonuses = new List<ScoreBonus>();
	}
	
	public void Reset()
	{
		bonuses.Clear();
	}
	
	public void AddBonus(string name, int amount)
	{
		//Add the score to the bonus if we get multiple
		foreach(ScoreBonus sb in bonuses)
		{
			if(sb.name == name)
			{
				sb.amount += amount;
				return;
			}
		}
		
		bonuses.Add(new ScoreBonus(name, amount));
	}
}
