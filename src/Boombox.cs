/*
 * Keeps a boombox pinned to the title player's right hand each frame, with helpers for beat-timed
 * particle bursts and a bouncing height.
 */
using UnityEngine;
using System.Collections;

public class Boombox : SingletonScript<Boombox>
{
	public ParticleSystem[] particleSystems;
	public Transform shadowTransform;
	public Rotator rotator;

	private void Pressed()
	{

	}

	private IEnumerator ParticleHelper()
	{
		int beatNum = 0;

		while (true) {
			yield return new WaitForSeconds(0.5f);

			// The first beat of a cycle emits two particles per system, and other beats emit one.
			int emitAmount = (beatNum == 0) ? 2 : 1;
			foreach (ParticleSystem ps in particleSystems) {
				ps.Emit(emitAmount);
			}

			beatNum = Mathfx.Repeat(beatNum + 1, 1);
		}
	}

	private IEnumerator BounceHelper()
	{
		Vector3 startPos = transform.position;

		while (true) {
			// Height bounces between 0.12 and 0 every 0.5 s of level time.
			transform.position = startPos + Vector3.up * Mathfx.Bounce(0.12f, 0.0f, Mathf.Repeat(Time.timeSinceLevelLoad, 0.5f));
			yield return null;
		}
	}

	private void LateUpdate()
	{
		if (TitleManager.i.TitlePlayer == null) { return; }

		// The offsets use the boombox's axes from before this frame's rotation is set below.
		transform.position = TitleManager.i.TitlePlayer.animator.GetBoneTransform(HumanBodyBones.RightHand).position + transform.right * -0.1f + transform.forward * 0.3f + Vector3.up * 0.2f;
		transform.rotation = TitleManager.i.TitlePlayer.animator.GetBoneTransform(HumanBodyBones.RightHand).rotation * Quaternion.Euler(320.0f, 250.0f, 200.0f);
	}
}
