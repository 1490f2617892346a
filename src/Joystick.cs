/*
 * Left-side virtual joystick that turns a touch into a stick offset and a two-axis input value,
 * read through GetInput. Show starts the HandleTouchInput coroutine, and Hide stops it, resets the
 * stick and zeroes the input. The coroutines are started by name so that they can also be stopped
 * by name. In floating mode, which is saved in PlayerPrefs, the stick centres on the first touch
 * point and is drawn only while held.
 */
using UnityEngine;
using System.Collections;

public class Joystick : SingletonScript<Joystick>
{
	public Transform stick;
	public Transform background;
	
	public float maxRadius = 0.1f;
	
	private Vector3 startPos;
	private Vector3 startLocalPos;
	
	private Vector2 inputValue;
	
	private bool inputDown;
	public bool active;
	public bool floatJoystick;
	
	private Renderer stickRenderer;
	private Renderer backgroundRenderer;
	
	private Camera controllerCamera;

	void Awake()
	{
		floatJoystick = PlayerPrefs.GetInt("FloatJoystick", 0) == 1;
		
		// The controller camera is expected two levels up the hierarchy, and touch positions are
		// converted through it.
		controllerCamera = transform.parent.parent.GetComponent<Camera>();
		
		stickRenderer = stick.GetComponent<Renderer>();
		backgroundRenderer = background.GetComponent<Renderer>();
		
		startPos = stick.position;
		startLocalPos = stick.localPosition;
		
		// starting value
		inputValue = Vector2.zero;
	}
	
	public void Show()
	{
		if (active)
			return;
		
		StartCoroutine("HandleTouchInput");
		
		backgroundRenderer.enabled = true;
		stickRenderer.enabled = true;
		
		stick.GetComponent<Collider>().enabled = true;
		
		active = true;
		
		// set position just to be safe
		stick.localPosition = startLocalPos;
		background.localPosition = startLocalPos + new Vector3(0, 0, 0.2f);
	}
	
	
	public void Hide()
	{
		if (!active)
			return;
			
		StopCoroutine("HandleTouchInput");
		StopCoroutine("HandleKeyInput");
		StopCoroutine("BobbleHelper");
		
		stick.GetComponent<Collider>().enabled = false;
		
		backgroundRenderer.enabled = false;
		stickRenderer.enabled = false;
		
		active = false;
		inputDown = false;
		
		stick.position = startPos;
		inputValue = Vector2.zero;
	}
	
	void Update()
	{
		if (active && floatJoystick)
		{
			stickRenderer.enabled = inputDown;
			backgroundRenderer.enabled = inputDown;
		}
	}
	
	IEnumerator HandleTouchInput()
	{	
		while (Tutorial.Exists() && Tutorial.i.Visible)
			yield return null;
		
		while (true)
		{
			inputValue = Vector2.zero;
			
			while (!Inputx.InputDown()
					|| (SingletonScript<GameCamera>.Exists() && SingletonScript<GameCamera>.i.inputBlocker.enabled))
				yield return null;
			
			// A press engages the stick only if a touch began this frame in the lower-left quarter
			// of the screen.
			bool validTouch = false;
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					if (touch.position.x < Screen.width*0.5f)
					{
						if (touch.position.y < Screen.height*0.5f)	
						{
							validTouch = true;
						}
					}
				}
			}
			
			bool shouldBobble = false;
			
			// runs when user is actively joysticking
			bool foundTouch = true;
			// Once engaged, any touch in the left 60% of the screen keeps driving the stick, so a
			// finger may drift past the half-screen line. The loop ends on the first frame with no
			// such touch.
			while (validTouch && foundTouch)
			{
				foundTouch = false;
				foreach (Touch touch in Input.touches)
				{
					if (touch.position.x < Screen.width*0.6f)
					{
						Vector3 inputPos = controllerCamera.ScreenToWorldPoint(touch.position);
						inputPos.z = startPos.z;
						
						float distance = Mathf.Clamp(Vector3.Distance(inputPos, startPos), 0, maxRadius);

						Vector3 direction = (inputPos - startPos);
						direction.Normalize();
						
						// In floating mode the centre jumps to the first touch position, so the
						// stick starts at zero offset there.
						if (!inputDown && floatJoystick)
						{
							startPos = inputPos;	
						}
						
						stick.position = startPos + direction*distance;
						background.position = startPos + new Vector3(0, 0, 0.2f);
						
						// Each axis is clamped and scaled separately. With maxRadius 0.1, an x
						// offset of 0.05 gives 0.5 and an offset of 0.3 gives 1.0, so a diagonal
						// can read (1, 1).
						float xValue = (Mathf.Clamp(inputPos.x - startPos.x, -maxRadius, maxRadius))*(1.0f/maxRadius);
						float yValue = (Mathf.Clamp(inputPos.y - startPos.y, -maxRadius, maxRadius))*(1.0f/maxRadius);
						
						inputValue = new Vector2(xValue, yValue);
						
						foundTouch = true;
						
						inputDown = true;
						
						shouldBobble = true;
						
						break;
					}
				}
				yield return null;
			}
			
			// user is not actively joysticking
			inputValue = Vector2.zero;
			inputDown = false;
			
			
			if (shouldBobble)
			{
				StopCoroutine("BobbleHelper");
				// Restarting lets a fresh release spring the stick back from where it is now.
				StartCoroutine("BobbleHelper");
			}
			
			yield return null;
		}
	}
	
	IEnumerator HandleKeyInput()
	{
		yield return null;
	}
	
	IEnumerator BobbleHelper()
	{
		float timer = 0;
		float length = 0.2f;
		
		Vector3 stickPos = stick.position;
		
		while (timer < length)
		{
			stick.position = Vector3x.Berp(stickPos, startPos, timer/length);
			timer += Time.deltaTime;
			yield return null;
		}

		stick.position = startPos;
	}
	
	public Vector2 GetInput()
	{
		return inputValue;	
	}
	
	public void SetFloating(bool value)
	{
		floatJoystick = value;
		
		// Turning floating off puts the stick back at its local origin and recaptures the fixed
		// centre used by the touch loop.
		if (!floatJoystick)
		{
			stick.localPosition = Vector3.zero;
			background.localPosition = new Vector3(0, 0, 0.2f);
			startPos = stick.position;
			startLocalPos = stick.localPosition;
		}
		
		PlayerPrefs.SetInt("FloatJoystick", floatJoystick ? 1 : 0);
	}
}
