/*
 * Header is a UIScreen reached through the static i property, which returns the enabled instance
 * or searches the scene and logs an error when none is found. Show runs the base screen logic,
 * then drops the header into place and gives it a small z tilt.
 */
using UnityEngine;
using System.Collections;

public class Header : UIScreen
{
	private static Header s_Instance = null;
	
	public static Header i
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Header)) as Header;
				if (s_Instance == null)
				{
					Debug.Log("Error: There needs to be exactly one Header in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	void OnEnable()
	{
		s_Instance = this;
	}
	
	void OnDisable()
	{
		s_Instance = null;
	}
	
	public override void Show()
	{
		base.Show();
		
		StartCoroutine(ShowHelper());
	}
	
	IEnumerator ShowHelper()
	{
		float timer = 0;
		float length = 1.5f;
		// The drop starts one unit above the position held when Show is called and ends back at
		// that position.
		Vector3 startPos = transform.localPosition + Vector3.up*1.0f;
		Vector3 endPos = transform.localPosition;
		
		while (timer < length)
		{
			transform.localPosition = new Vector3(startPos.x, Mathfx.Bounce(startPos.y, endPos.y, timer/length), startPos.z);
			timer += Time.deltaTime;
			yield return null;
		}
		
		transform.localPosition = endPos;
		
		yield return new WaitForSeconds(0.2f);
		
		length = 1.00f;
		timer = 0;
		
		while (timer < length)
		{
			transform.localRotation = Quaternion.Euler(0, 0, Mathfx.Berp(0, 1.2f, timer/length));
			timer += Time.deltaTime;
			yield return null;
		}
	}
}
