using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds a fixed set of slot transforms, fills them with balls and hands them out one at a time to
/// players touching its trigger.
/// </summary>
public class BallRack : MonoBehaviour
{
	public Transform balls;
	public Transform glowRing;
	public Transform shadowTransform;

	public AudioClip[] fillClips;

	/// <summary>
	/// Slots are sorted by name as strings, so "Ball 10" comes before "Ball 2". ballList holds only
	/// the balls still on the rack, and ballList[0] is always handed out first.
	/// </summary>
	private List<Transform> ballTransformList = new List<Transform>();
	private List<Ball> ballList = new List<Ball>();
	private Player owner;
	private bool autoRefill = false;

	public bool AutoRefill {
		get { return autoRefill; }
		set { autoRefill = value; }
	}
	
	public int VisibleBalls {
		get { return ballList.Count; }
	}

	public int MaxBalls {
		get { return ballTransformList.Count; }
	}

	/// <summary>
	/// The shadow is unparented here so it is not moved by the rack's drop and tilt animations,
	/// which is why OnDestroy destroys it separately.
	/// </summary>
	private void Awake()
	{
		// Take out shadow temporarily
		shadowTransform.parent = null;

		// Gather balls
		foreach (Transform slot in balls) {
			ballTransformList.Add(slot);
		}

		// Sort balls
		ballTransformList.Sort((Transform a, Transform b) => { return a.name.CompareTo(b.name); });
	}

	private void OnEnable()
	{
		// Put shadow back
		if (shadowTransform) { shadowTransform.gameObject.SetActive(true); }
	}

	private void OnDisable()
	{
		// Hide shadow
		if (shadowTransform) { shadowTransform.gameObject.SetActive(false); }
	}

	private void Start()
	{
		// Auto refill racks in practice mode and tutorial mode
		if (GameManager.Exists()) {
			if (GameManager.i.GameType == GameType.Practice || GameManager.i.GameType == GameType.Tutorial){ 
				autoRefill = true;
			}
		}
	}

    public void Fill(int ballCount = -1)
	{
		// -1 means fill every slot.
		if (ballCount == -1) { ballCount = MaxBalls; }
		FillWithBall(ballCount, CharacterManager.i.SelectedBallID);
	}

	public void FillWithBall(int ballCount, int ballID)
	{
		// Clear old balls if any
		Clear();

		// Fill all the tranforms with balls and add them to list
		AudioManager.i.PlayClipAtPosition(fillClips[Random.Range(0, fillClips.Length)], transform.position, 1.0f, Random.Range(0.9f, 1.0f));
		// Counts above the slot count are capped. A count of zero or less adds no balls but still
		// plays the sound and animation and clears the owner.
		for (int i = 0; i < ballTransformList.Count && i < ballCount; ++i) {
			Ball b = BallManager.i.CreateBall(ballTransformList[i].transform.position, ballID);
			// For 1 s the ball is parented to its slot so it follows the slot's bounce, then it
			// goes back to its original parent.
			StartCoroutine(FollowHelper(b.transform, b.transform.parent, ballTransformList[i], 1.0f));
			b.PutOnRack();
			ballList.Add(b);
		}

		// Play animation
		StartCoroutine(AnimateIn());
		StartCoroutine(RotateIn());

		// Each refill clears the owner, so anyone may take from a freshly filled rack.
		owner = null;
	}

	public void SetOwner(Player p)
	{
		owner = p;
	}

	private IEnumerator FollowHelper(Transform trans, Transform parent, Transform tempParent, float time)
	{
		trans.parent = tempParent;
		yield return new WaitForSeconds(time);
		trans.parent = parent;
	}

	private IEnumerator AnimateIn()
	{
		float timer = 0.0f;
		float length = 0.2f;
		// Drops from 1 unit above over 0.2 s. The final assignment snaps the rack into place
		// because the loop stops just short of t = 1.
		Vector3 startPos = transform.position + Vector3.up * 1.0f;
		Vector3 endPos = transform.position;

		while (timer < length) {
			transform.position = Vector3.Lerp(startPos, endPos, timer / length);
			timer += Time.deltaTime;
			yield return null;
		}
		transform.position = endPos;

		// Ball Animation
		foreach (Transform ballTrans in ballTransformList) {
			// Every slot bounces, whether it holds a ball or not.
			BounceIn.BounceInTransform(ballTrans, Random.Range(0.1f,0.22f), Vector3.up * Random.Range(0.2f, 0.5f));
		}
	}

	private IEnumerator RotateIn()
	{
		// Begins 0.16 s in, overlapping the last 0.04 s of the drop.
		yield return new WaitForSeconds(0.16f);

		float timer = 0.0f;
		float length = 0.2f;
		Quaternion startRot = Quaternion.Euler(new Vector3(0.0f, 0.0f, 2.0f)) * transform.rotation;
		Quaternion endRot = transform.rotation;

		while (timer < length) {
			transform.rotation = Quaternion.Slerp(startRot, endRot, Mathfx.Bounce(0.0f, 1.0f, (timer / length)));
			timer += Time.deltaTime;
			yield return null;
		}
		transform.rotation = endRot;
	}

	private void LateUpdate()
	{
		if (shadowTransform) {
			// Only the height is forced, to 0.01, each frame. x and z stay where they were when
			// the shadow was detached.
			shadowTransform.position = new Vector3(shadowTransform.position.x, 0.01f, shadowTransform.position.z);
		}
	}

	private void OnTriggerStay(Collider col)
	{
		// Only objects on layer 8 that also carry a Player are considered.
		if (col.gameObject.layer == 8) {
			Player p = col.gameObject.GetComponent<Player>();

			// Check if player is null and if player can pickup a ball
			if(p != null && p.HoldingBall == null && p.CanPickUpBall()){
				// This runs every physics step while the player overlaps the trigger. The
				// HoldingBall check stops a second ball from being handed over.
				GiveBall(p);
			}
		}
	}

	public void GiveBall(Player p)
	{
		// Don't give ball if the Missions UI is visible
		if (MissionsScreen.Exists() && MissionsScreen.i.Visible) { return; }

		// If there are no more rack balls exist there is nothing to give
		if(ballList.Count == 0){ return; }

		// If the rack has another owner, don't give the player a ball
		if (owner != null && owner != p) {
			// A rack that has an owner serves only that owner until Fill resets it.
			return;
		}

		// Give the player a ball
		Ball rackBall = ballList[0];
		if(rackBall == null){
			Debug.Log("rackBall is null, odd");
			return;
		}

		rackBall.GrabFromRack(p);
		// The ball is removed after GrabFromRack, so ballList[0] points to the next ball.
		ballList.Remove(rackBall);

		AudioManager.i.PlayClipAtPosition(PlayerManager.i.grabBallFromRackClip, transform.position, 1.0f, Random.Range(0.9f, 1.0f));

		// If last ball of rack, refill
		if(ballList.Count == 0 && autoRefill)
		{
			// This is reached only on the grab that empties the rack, so each emptying queues one
			// refill 2 s later.
			StartCoroutine("RefillHelper");
		}

		// If this is a multiplayer game and this is a network player, then handle net of the ball
		if (MultiplayerGameManager.i.multiplayerGame && p.ManageNetworkPlayer()) {
			// The receiver must read the fields in this exact order: id, time, player number,
			// position, rack index.
			ByteStream byteStream = new ByteStream();
			byteStream.Serialize((int)PacketType.GRAB_BALL);
			byteStream.Serialize(NetworkTime.Time());
			byteStream.Serialize(p.PlayerNum);
			byteStream.Serialize(p.transform.position);
			byteStream.Serialize(BallRacks.i.RackNum(this));
			MultiplayerManager.SendPacket(byteStream.Bytes, true);
		}
	}

	private Ball FindClosestBall(Vector3 pos)
	{
		List<Vector3> posList = new List<Vector3>();
		foreach (Ball ball in ballList) {
			posList.Add(ball.transform.position);
		}

		int index = Mathfx.FindClosestPoint(pos, posList.ToArray());
		// Returns null when FindClosestPoint reports -1.
		if (index == -1) { return null; }
		return ballList[index];
	}

	private IEnumerator RefillHelper()
	{
		yield return new WaitForSeconds(2.0f);
		Fill();
		Debug.Log("Auto refilling rack");
	}

	/// <summary>
	/// Despawns every ball still on the rack. The slots are kept, so MaxBalls does not change.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < ballList.Count; ++i) {
			Ball b = ballList[i];
			BallManager.i.DespawnBall(b);
		}

		ballList.Clear();
	}

	private void OnDestroy()
	{
		// During teardown BallManager may already be gone, so despawning is skipped.
		if(BallManager.Exists()){
			Clear();
		}

		// The shadow is no longer a child, so it would outlive the rack unless destroyed here.
		if (shadowTransform) { Destroy(shadowTransform.gameObject); }
	}
}
