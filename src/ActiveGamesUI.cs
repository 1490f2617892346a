/*
 * At startup, shows the UIButton found on the same GameObject.
 */
using UnityEngine;

public class ActiveGamesUI : MonoBehaviour
{
	public CCText text;

	void Start()
	{	
		GetComponent<UIButton>().Show();
	}

}
