/*
 * Touch button under a controller camera that sends messages by name to configured targets on
 * press and release. While the button is shown, HandleInput polls touches every frame, hit-tests
 * them against this object, and calls OnDown and OnUp. Those two act only while input is accepted;
 * acceptance starts off and is switched by Enable and Disable.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Target object and message name for one button event, plus the tint applied to the button when
/// the event fires.
/// </summary>
[System.Serializable]
public class UIEventTarget
{
	public GameObject target;
	public string message;
	public Color color = Color.white;
}

public class UIControllerButton : MonoBehaviour
{
	public UIEventTarget downEvent;
	public UIEventTarget upEvent;
		
	private bool clicking;
	private bool visible;
	private bool acceptsInput;
	
	private new Renderer renderer;
	private Material mat;
	
	private Camera controllerCamera;
	
	public bool Visible
	{
		get
		{
			return visible;	
		}
	}
	
	public bool AcceptsInput
	{
		get
		{
			return acceptsInput;	
		}	
	}
	
	void Awake()
	{
		renderer = GetComponent<Renderer>();
		mat = renderer.material;
		
		controllerCamera = Utilityx.GetComponentUpwardsFrom<Camera>(gameObject);
	}
	
	public void Show()
	{
		renderer.enabled = true;
		
		StartCoroutine("HandleInput");
		
		visible = true;
	}
	
	public void Hide()
	{
		renderer.enabled = false;
		
		StopCoroutine("HandleInput");
		visible = false;
	}
	
	IEnumerator HandleInput()
	{
		while (true)
		{
			while (Input.touchCount == 0)
			{
				yield return null;
			}
			
			// active input loop
			while (Input.touchCount > 0)
			{
				// note: only 1 click at a time to prevent multi-inputs from
				// screwing up the clicking logic
				bool isTouchingButton = false;
				
				Touch touchingButton = new Touch();
				foreach (Touch touch in Input.touches)
				{
					if (TouchingButton(touch, controllerCamera))
					{
						touchingButton = touch;
						isTouchingButton = true;
						break;
					}	
				}
				
				// A press starts only on a touch that began over the button this frame. It ends
				// when no touch is over the button or when all touches lift.
				if (!clicking && isTouchingButton && touchingButton.phase == TouchPhase.Began)
				{
					OnDown();
				}
				else if (clicking && !isTouchingButton)
				{
					OnUp();
					
					break;			
				}
				
				yield return null;
			}
			
			if (clicking)
			{
				OnUp();
			}
			
			yield return null;
		}
	}
	
	bool TouchingButton(Touch touch, Camera controllerCamera)
	{
		Ray ray = controllerCamera.ScreenPointToRay(touch.position);
		RaycastHit raycastHit;
		// Only colliders on layer 28 are tested, and the hit must be this very object, not a
		// child.
		LayerMask buttonLayerMask = 1<<28;		// hit detection layer
		if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, buttonLayerMask))
		{
			GameObject objHit = raycastHit.collider.gameObject;
			if (objHit != null && objHit.GetInstanceID() == gameObject.GetInstanceID())
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void OnDown()
	{
		if (!acceptsInput || clicking)
			return;
			
		mat.color = downEvent.color;
		clicking = true;

		if(downEvent.target)
		{
			downEvent.target.SendMessage(downEvent.message, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnUp()
	{
		// A press let go while the button is disabled still ends, so the next press counts.
		if (!clicking)
			return;
		clicking = false;
		if (!acceptsInput)
			return;
		
		mat.color = upEvent.color;

		if(upEvent.target)
		{
			upEvent.target.SendMessage(upEvent.message, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void Enable()
	{
		if (acceptsInput)
			return;
		
		acceptsInput = true;
		
		// Enabled shows the button at full opacity and disabled at half. The press and release
		// tints also set this same _Color.
		mat.SetColor("_Color", Color.white);
	}
	
	public void Disable()
	{
		if (!acceptsInput)
			return;
		
		acceptsInput = false;
		
		mat.SetColor("_Color", new Color(1,1,1,0.5f));
	}

	public bool Clicking()
	{
		return clicking;	
	}
}
