/*
 * Right-side swipe pad that tracks every touch as a Finger, lets only one touch engage the pad,
 * and turns a swipe into a player action. Update routes touch phases to FingerDown, FingerMoved
 * and FingerUp. The first touch that begins in the lower-right quarter engages the pad. Its first
 * move past the firing distance picks a direction, triggers a pass, steal, shot, dunk or block,
 * and fades the ring. If the player is then shooting, the finger stays engaged so FingerUp can
 * grade the release against the perfect shot time; otherwise FinishHelper frees it at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-touch record. fingerId matches Touch.fingerId, the positions are in screen pixels, and
/// hitFiringDistance marks that this touch has already fired its swipe.
/// </summary>
public class Finger
{
	public int fingerId;
	public Vector3 startPos;
	public Vector3 position;
	public float timer;
	public bool hitFiringDistance;
}

public class Joystick2 : SingletonScript<Joystick2>
{
	public Transform stick;
	public Transform background;
	public Transform[] ringPieces;
	
	private Vector3 startPos;
	private Vector3 startLocalPos;
	
	private Camera uiCamera;
	
	private bool visible;
	
	public float maxRadius = 0.1f;
	
	private ArrayList fingers = new ArrayList();
	
	/// <summary>
	/// -1 means no finger is engaged, and FingerDown only engages a touch while this is -1.
	/// </summary>
	private int engagedFingerID = -1;
	
	private float timeBetweenHitAndRelease = 0;

	void Start()
	{
		uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();	
		
		startPos = stick.position;
		startLocalPos = stick.localPosition;
	}
	
	void Update()
	{
		if (!visible)
			return;
			
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began)
			{
				Finger finger = new Finger();
				finger.fingerId = t.fingerId;
				finger.startPos = t.position;
				finger.position = t.position;
				finger.timer = 0;
				finger.hitFiringDistance = false;
				FingerDown(finger);
				fingers.Add(finger);
			}
			
			if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
			{
				for (int i = 0; i < fingers.Count; i++)
				{
					Finger f = (Finger)fingers[i];
					if (f.fingerId == t.fingerId)
					{
						f.position = t.position;
						f.timer += Time.deltaTime;
						FingerMoved(f);
					}
				}
			}
			
			// Removal swaps the last entry into the freed slot, so list order is not kept. i is
			// not advanced after a removal, so the swapped-in entry is checked too.
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				int i = 0;
				while (i < fingers.Count)
				{
					Finger f = (Finger)fingers[i];
					if (f.fingerId == t.fingerId)
					{
						f.position = t.position;
						f.timer += Time.deltaTime;
						FingerUp(f);
						fingers[i] = fingers[fingers.Count-1];
						fingers.RemoveAt(fingers.Count-1);
					}
					else
					{
						i++;
					}
				}
			}
		}
		
		// Scaled time, as the Controller times a release, so slow motion stretches the real time
		// the player has for release timing.
		timeBetweenHitAndRelease += Time.deltaTime;
	}
	
	public void Show()
	{
		visible = true;
		
		// The pad stays hidden until FingerDown engages a touch and moves the pad to it.
		Utilityx.SetVisibility(transform, false);
		
		// set position just to be safe
		stick.localPosition = startLocalPos;
	}
	
	public void Hide()
	{
		StopCoroutine("HandleMainInput");
		StopCoroutine("HandleKeyInput");
		
		stick.position = startPos;
		
		// Update skips touches while hidden, so a finger held now would never be let go.
		engagedFingerID = -1;
		fingers.Clear();
		
		visible = false;
	}
	
	
	void FingerDown(Finger finger)
	{
		if (engagedFingerID != -1)
			return;
		
		if (finger.position.x > Screen.width*0.5f &&
				finger.position.y < Screen.height*0.5f)
		{
			engagedFingerID = finger.fingerId;
			
			// The pad jumps to the touch point but keeps its own depth, and the stick centre is
			// re-read from the stick's parent.
			transform.position = uiCamera.ScreenToWorldPoint(
				new Vector3(finger.position.x, finger.position.y, transform.position.z));
			
			Utilityx.SetVisibility(transform, true);
			
			StopCoroutine("FinishHelper");
			
			startPos = stick.parent.position;
			stick.position = startPos;
		}
	}
	
	void FingerMoved(Finger finger)
	{
		if (engagedFingerID != finger.fingerId)
			return;
			
		Vector3 inputPos = uiCamera.ScreenToWorldPoint(finger.position);
		inputPos.z = startPos.z;
		
		float distance = Mathf.Clamp(Vector3.Distance(inputPos, startPos), 0, maxRadius);

		Vector3 direction = (inputPos - startPos);
		direction.Normalize();
		
		stick.position = startPos + direction*distance;
		
		// Each touch fires at most once. The flag is set before the player checks, so a swipe made
		// with no player or during a dunk is still spent.
		if (!finger.hitFiringDistance)
		{
			float deltaXValue = (uiCamera.ScreenToWorldPoint(finger.position).x - uiCamera.ScreenToWorldPoint(finger.startPos).x);
			float deltaYValue = (uiCamera.ScreenToWorldPoint(finger.position).y - uiCamera.ScreenToWorldPoint(finger.startPos).y);
			
			float firingDistance = 0.2f;
			if (Mathf.Abs(deltaXValue) > firingDistance || Mathf.Abs(deltaYValue) > firingDistance)
			{
				Player player = SingletonScript<PlayerManager>.i.MainPlayer;
				finger.hitFiringDistance = true;
				
				if (player == null) return;
				if (player.IsDunking()) return;
		
				SwipeDirection swipeDir = SwipeDirection.Left;
				// The horizontal direction wins whenever it crosses the threshold. dx 0.25 with dy
				// 0.4 gives Right, while dx 0.1 with dy -0.3 gives Down.
				if (Mathf.Abs(deltaXValue) > firingDistance)
				{				
					if (deltaXValue > 0)
					{
						swipeDir = SwipeDirection.Right;	
					}
					else
					{
						swipeDir = SwipeDirection.Left;	
					}
				}
				else
				{
					if (deltaYValue > 0)
					{
						swipeDir = SwipeDirection.Up;	
					}
					else
					{
						swipeDir = SwipeDirection.Down;	
					}
				}

				// A sideways swipe passes (or has the teammate pass) when the team has the ball,
				// and steals otherwise. Up prefers a shot over a block, and down dunks.
				if (swipeDir == SwipeDirection.Left || swipeDir == SwipeDirection.Right)
				{
					if (SingletonScript<PlayerManager>.i.TeamHasBall())
					{
						if (player.HoldingBall && player.CanPass())
						{
							player.Pass();
						}
						else if (player.Teammate != null)
						{
							player.Teammate.Pass();
						}
					}
					else
					{
						if (player.CanSteal())
						{
							player.Steal(false);
						}
					}
				}
				else if (swipeDir == SwipeDirection.Up && player.CanShoot())
				{
					player.ShootJump(Vector3.zero);
				}
				else if (swipeDir == SwipeDirection.Down && player.CanDunk(false))
				{
					player.Dunk(-1);
				}
				else if (swipeDir == SwipeDirection.Up && player.CanBlock())
				{
					player.Block(false);
				}
					
				if (!player.IsShooting())
					StartCoroutine("FinishHelper", (int)swipeDir);
				
				StartCoroutine("FadeOutRing", (int)swipeDir);
				
				// The release timer starts at the swipe, not at touch down.
				timeBetweenHitAndRelease = 0;
			}
		}		
	}
	
	void FingerUp(Finger finger)
	{
		if (engagedFingerID != finger.fingerId)
			return;
			
		if (finger.hitFiringDistance)
		{
			Player player = SingletonScript<PlayerManager>.i.MainPlayer;
			
			if (player == null)
				return;
			
			if (player.IsShooting())
			{
				float shotTime = SingletonScript<AnimationManager>.i.perfectShotTime;
				float shotOffset = SingletonScript<AnimationManager>.i.maxShotOffset;
				
				// With perfectShotTime 0.5 and maxShotOffset 0.1, a release at 0.55 is perfect. In
				// practice mode, 0.65 reads Slightly Late, 0.75 Late Release, 0.35 Slightly Early
				// and 0.25 Early Release.
				bool perfect = (Mathf.Abs(timeBetweenHitAndRelease - shotTime) < shotOffset);
				
				if (SingletonScript<GameManager>.i.GameType == GameType.Practice)
				{
					string alert = "IMPOSSIBLE";
					
					if (Mathf.Abs(timeBetweenHitAndRelease - shotTime) < shotOffset)
					{
						alert = "Perfect!";	
					}
					else if (timeBetweenHitAndRelease > shotTime + shotOffset + shotOffset)
					{
						alert = "Late Release";	
					}
					else if (timeBetweenHitAndRelease > shotTime)
					{
						alert = "Slightly Late";	
					}
					else if (timeBetweenHitAndRelease < shotTime - shotOffset - shotOffset)
					{
						alert = "Early Release";	
					}
					else if (timeBetweenHitAndRelease < shotTime)
					{
						alert = "Slightly Early";	
					}
					ShootingUI.i.Show(alert);
				}
				
				player.ShootRelease(perfect, Mathf.Abs(timeBetweenHitAndRelease - shotTime));
			}
		}
		
		// -1 matches no ring piece, so all four pieces fade, and FinishHelper then fades the whole
		// pad.
		StartCoroutine("FadeOutRing", -1);
		StartCoroutine("FinishHelper", -1);
	}
	
	IEnumerator FadeOutRing(int exceptSwipeDir)
	{
		// ringPieces needs four entries, indexed by the int value of SwipeDirection. The swiped
		// piece is skipped here and left for FinishHelper to fade.
		for (int i = 0; i < 4; i++)
		{
			if (i != exceptSwipeDir)
			{
				FadeOut.FadeOutTransform(ringPieces[i], 0.3f);	
			}
		}
		
		yield return null;
	}
	
	IEnumerator FinishHelper(int swipeDir)
	{
		// Engagement ends at once so a new touch can take the pad during the delayed fade.
		// FingerDown stops this coroutine, which cancels a pending fade.
		engagedFingerID = -1;

		yield return new WaitForSeconds(0.6f);
		
		FadeOut.FadeOutChildren(transform, 0.4f, 0f);

		if (swipeDir != -1)
		{
			FadeOut.FadeOutTransform(ringPieces[swipeDir], 0.2f);
		}
	}
}
