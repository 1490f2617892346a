/*
 * Runs a pressable button that starts hidden. Show enables its renderers and colliders and starts
 * the HandleInput coroutine, which polls Inputx and raycasts every frame while the pointer is
 * held. A press must begin on this button. InputDown applies the pressed look. InputUp restores
 * the normal look and, for a release over the button, sends messageName to target and plays
 * buttonCrumb. The AcceptsInput flag and visibility together decide whether the coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIButton : MonoBehaviour {
	/// <summary>
	/// Index 0 is the normal look, 1 is pressed and 2 is refusing input. A slot is applied only
	/// when the array is long enough to hold it, and colors uses the same indexes.
	/// </summary>
	public Texture2D[] textures;
	public Color[] colors;

	public GameObject target;
	public string messageName;

	public bool saveColors;

	public AudioCrumb buttonCrumb;
	
	protected bool clicking;
	
	protected Camera raycastCamera;
	public Camera RaycastCamera
	{
		set
		{
			raycastCamera = value;
		}
		get
		{
			return raycastCamera;
		}
	}
	
	protected bool visible;
	public bool Visible {
		get {
			return visible;
		}
	}

	private List<Color> savedColors = new List<Color>();
	
	private bool acceptsInput = true;
	public bool AcceptsInput {
		// A hidden button only stores the flag, and Show starts the coroutine later.
		// StopAllCoroutines halts every coroutine on this component.
		set {
			acceptsInput = value;
			if (visible) {
				if (value) {
					StopAllCoroutines();
					StartCoroutine("HandleInput");
				}
				else {
					StopAllCoroutines();
				}
			}
		}
		get {
			return acceptsInput;
		}
	}

	private void Awake () {
		Utilityx.SetVisibility(transform,false);
		Utilityx.SetCollider(transform,false);
		acceptsInput = true;
		visible = false;
	}
	
	private void Start () {
		
		// Buttons on layer 30 raycast from MainCamera and all others from UICamera; a camera
		// assigned through RaycastCamera before Start is kept.
		if (raycastCamera == null) {
			if (gameObject.layer == 30) {
				raycastCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
			}
			else {
				raycastCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
			}
		}
		
	}
	
	public virtual IEnumerator HandleInput () {
		GameObject startedOnButton = null;
		// WaitForSeconds counts scaled time, so scaling by timeScale keeps the delay near 0.2 real
		// seconds.
		yield return new WaitForSeconds(0.2f*Time.timeScale);
		while (true) {
			while (!Inputx.InputDown()) {
				yield return null;
			}
			// We should be only in here while the mouse is down
			do {
			    Ray touchRay = raycastCamera.ScreenPointToRay(Inputx.InputPosition(0));
			    // Only colliders on this object's own layer are hit; layer 8 gives mask 256.
			    LayerMask layerMask = (1 << gameObject.layer);
				
			    RaycastHit hitDetails;
			    if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask))
					{
						// startedOnButton is set only on frames where InputDownStart(0) is true.
						// Unless it is this button, the loop ends after one frame and that press
						// is ignored.
						if (Inputx.InputDownStart(0)) {
							startedOnButton = hitDetails.transform.gameObject;
						}
						if (startedOnButton != null) {
							if (hitDetails.transform.gameObject == gameObject && startedOnButton == gameObject) {
								InputDown();
							}
							else
							{
								if (clicking) {
									// Dragging off cancels with finished false, so the normal look
									// returns without sending the message.
									InputUp(false);
								}
							}
						}
					}
					else
					{
						if (clicking) {
							InputUp(false);
						}
					}				
				yield return null;
			} while (Inputx.InputDown() && startedOnButton == gameObject);
			// While the mouse is down we are still in here.
			while (Inputx.InputDown()) {
				yield return null;
			}
			// clicking is still true only if the pointer was over the button on the last held
			// frame, so this release completes the click.
			if (clicking) {
				InputUp(true);
			}
			startedOnButton = null;
			yield return null;
		}
	}

	public virtual void InputDown(RaycastHit hitDetails) {
		InputDown();
	}

	public virtual void InputDown () {
		if (saveColors) {
			Renderer[] rend = GetComponentsInChildren<Renderer>();
			savedColors.Clear();
			for (int i=0;i < rend.Length;i++) {
				savedColors.Add(rend[i].material.color);
			}
		}
		
		if (textures.Length >= 2 && GetComponent<Renderer>()) {
				GetComponent<Renderer>().material.mainTexture = textures[1];
		}
		if (colors.Length >= 2) {
			Utilityx.SetColor(transform,colors[1]);
		}
		clicking = true;
	}
	
	public virtual void InputUp (bool finished) {
		if (textures.Length >= 1 && GetComponent<Renderer>()) {
				GetComponent<Renderer>().material.mainTexture = textures[0];
		}
		if (colors.Length >= 1) {
			if (saveColors) {
				Renderer[] rend = GetComponentsInChildren<Renderer>();
				// Saved colours pair with renderers by index, so they are restored only when the
				// child renderer count is unchanged since the press.
				if (rend.Length == savedColors.Count) {
					for (int i=0;i < rend.Length;i++) {
						rend[i].material.color = savedColors[i];
					}
				}
				else
				{
					Debug.Log("Saved colors don't match on button " + gameObject.name);
				}
			}
			else {
				Utilityx.SetColor(transform,colors[0]);
			}
		}
		clicking = false;
		if (finished) {
			if (target) {
				// RequireReceiver makes Unity report an error when target has no method named
				// messageName.
				target.SendMessage(messageName, this, SendMessageOptions.RequireReceiver);
			}
			buttonCrumb.Play();
		}
		// Sent to this object and its children after cancelled and finished releases alike.
		gameObject.BroadcastMessage("ClickedButton", finished, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetAcceptsInput (bool accept) {
		if (textures.Length >= 3 && GetComponent<Renderer>()) {
			if (!accept) {
				GetComponent<Renderer>().material.mainTexture = textures[2];
			}
			else {
				GetComponent<Renderer>().material.mainTexture = textures[0];
			}
		}
		if (colors.Length >= 3) {
			if (!accept) {
				Utilityx.SetColor(transform,colors[2]);
			}
			else {
				Utilityx.SetColor(transform,colors[0]);
			}
		}
		AcceptsInput = accept;
	}

	public virtual void Show () {
		// Starting only on a hidden-to-visible change keeps a second input coroutine from running.
		if (!visible && acceptsInput) {
			StartCoroutine("HandleInput");	
		}
		Utilityx.SetVisibility(transform,true);
		Utilityx.SetCollider(transform,true);
		visible = true;
		gameObject.BroadcastMessage("ShowButton", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Hide () {
		Hide(false);
	}

	public virtual void Hide (bool immediately) {
		StopAllCoroutines();
		Utilityx.SetVisibility(transform,false);
		Utilityx.SetCollider(transform,false);
		visible = false;
		gameObject.BroadcastMessage("HideButton", SendMessageOptions.DontRequireReceiver);
	}
		
	/// <summary>
	/// Logs rather than throws when the object or its UIButton is missing.
	/// </summary>
	public static void Show (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			UIButton b = g.GetComponent<UIButton>();
			if (b) {
				b.Show();
			}
			else
			{
				Debug.Log("Couldn't find button component on: " + name);	
			}
		}
		else
		{
			Debug.Log("Couldn't find button named: " + name);
		}
	}
	
	public static void Hide (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			UIButton b = g.GetComponent<UIButton>();
			if (b) {
				b.Hide();
			}
			else
			{
				Debug.Log("Couldn't find button component on: " + name);	
			}
		}
		else
		{
			Debug.Log("Couldn't find button named: " + name);
		}
	}

	public static UIButton Find (string name) {
		GameObject g = GameObject.Find(name);
		if (g!=null) {
			return g.GetComponent<UIButton>();
		}
		return null;
	}
}
