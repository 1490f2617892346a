/*
 * Runs an automatic ball launcher. Once the court reports the game is live, it loops forever: it
 * waits 4 s, swings its aim over 1 s to a random angle between the top and bottom orientations,
 * then fires a ball at the right basket. The end-game event destroys the object, which ends the
 * loop.
 */
using UnityEngine;
using System.Collections;

public class BallMachine : MonoBehaviour
{
	public Transform fireTransform;
	public Transform shootTransform;
	public Transform topTransform;
	public Transform bottomTransform;
	public Transform ballsTransform;

	public AudioClip[] fireClips;

	private void OnEnable()
	{
		GameManager.endGameEvent += endGameEvent;
	}
	
	private void OnDisable()
	{
		GameManager.endGameEvent -= endGameEvent;
	}

	private void Awake()
	{
		// Each child display ball takes the selected ball material.
		Material ballMat = BallManager.i.CurrentBallMat;
		foreach (Transform ballTransform in ballsTransform) {
			ballTransform.GetComponent<Renderer>().material = ballMat;
		}
	}

	private void Start()
	{
		StartCoroutine(FireHelper());
	}

	private IEnumerator FireHelper()
	{
		// Wait until game is live
		while(!CourtManager.i.GameOn) {	yield return null; }

		while(true) {
			yield return new WaitForSeconds(4.0f);

			yield return StartCoroutine(RotateHelper());
			Fire();
		}
	}

	private IEnumerator RotateHelper()
	{
		float timer = 0.0f;
		float length = 1.0f;
		Quaternion startRot = fireTransform.rotation;
		// A random fraction between the top and bottom orientations keeps the aim within that arc.
		Quaternion targetRot = Quaternion.Slerp(topTransform.rotation, bottomTransform.rotation, Random.Range(0.0f, 1.0f));

		while(timer < length) {
			fireTransform.rotation = Quaternion.Slerp(startRot, targetRot, Mathfx.Hermite(0.0f, 1.0f, (timer / length)));
			timer += Time.deltaTime;
			yield return null;
		}
	}

	private void Fire()
	{
		Ball ball = BallManager.i.CreateBall(shootTransform.position);
		AudioManager.i.PlayClipAtPosition(fireClips[Random.Range(0, fireClips.Length)], transform.position, 1.0f, Random.Range(0.8f, 1.1f));

		// Integer Range(0, 2) gives 0 or 1, so each shot style has an even chance.
		if(Random.Range(0, 2) == 0) {
			ball.Shoot(CourtManager.i.RightBasket, true, 0.0f);
		}
		else {
			ball.Shoot(CourtManager.i.RightBasket, false, Random.Range(0.0f, 1.0f));
		}
	}

	private void endGameEvent(EndGameType endGameType)
	{
		Destroy(gameObject);
	}
}
