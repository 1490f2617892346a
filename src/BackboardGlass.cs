/*
 * Shatters a backboard into physics fragments and later reassembles it. Awake records each
 * fragment's local pose by name. Break hides the simple backboard and starts BreakObject, which
 * launches the loose pieces with random force and torque. After waitForDestroy seconds, Rebuild
 * reparents, resets and deactivates the fragments and shows the simple backboard again.
 */
using System.Collections;
using UnityEngine;

public class GlassPiece {
	
	public Vector3 position;
	public Quaternion rotation;
	
	public GlassPiece ( Vector3 p, Quaternion r ) {
		position = p;
		rotation = r;
	}
}

public class BackboardGlass : MonoBehaviour {
	
	public Transform parentTransform;
	public System.Collections.Generic.List<Transform> fragments;
	
	public AudioCrumb breakCrumb;
	
	public Transform simpleBackboard;
	public ParticleSystem breakParticles;
	
	private bool broken = false;
	public bool Broken {
		get { return broken; }
	}
	
	private System.Collections.Generic.Dictionary<string, GlassPiece> glassPiecesDict;

	public float waitForDestroy = 2.0f;
	public float explosiveForce = 350.0f;

	private void Awake () {
		
		glassPiecesDict = new System.Collections.Generic.Dictionary<string, GlassPiece>();
		
		foreach (Transform child in fragments) {
			
			// Uses the name as the key, so fragment names must be unique or they will share one
			// rest pose.
			glassPiecesDict[child.name] = new GlassPiece(child.localPosition, child.localRotation);
		}
	}
	
	public void Break () {
		
		if (broken) {
			// Ends the earlier BreakObject wait, so its delayed Rebuild cannot fire during the new
			// break.
			StopAllCoroutines();
			Rebuild();
		}
		
		Utilityx.SetVisibility(simpleBackboard, false);
		StartCoroutine("BreakObject");
		breakCrumb.Play();
	}
	
	private IEnumerator BreakObject () {
		
		broken = true;
		
		Rigidbody childRigidbody = null;
		
		foreach (Transform child in fragments) {
		
			childRigidbody = child.GetComponent<Rigidbody>();
			child.gameObject.SetActive(true);
			
			// Keeps edge pieces attached three times in four, since Range(0,4) gives 0 to 3 and
			// only 0 frees them.
			if (child.name.Contains("Edge") && UnityEngine.Random.Range(0,4) != 0) {
				childRigidbody.isKinematic = true;
			}
			else {
				child.parent = null;
				childRigidbody.isKinematic = false;
				// Pushes each piece forward and up by half to full explosiveForce, and sideways by
				// up to its full value in either direction.
				childRigidbody.AddForce(transform.forward*UnityEngine.Random.Range(explosiveForce*0.5f, explosiveForce) + 
					transform.right*UnityEngine.Random.Range(-explosiveForce, explosiveForce)+
					transform.up*UnityEngine.Random.Range(explosiveForce*0.5f, explosiveForce));
				childRigidbody.AddTorque(UnityEngine.Random.Range(-explosiveForce, explosiveForce), 
					UnityEngine.Random.Range(-explosiveForce, explosiveForce), 
					UnityEngine.Random.Range(-explosiveForce, explosiveForce));
			}
		}
		
		yield return new WaitForSeconds(waitForDestroy);
		
		Rebuild();
	}
	
	public void Rebuild () {
		
		if (!broken)
			return;
			
		foreach (Transform child in fragments) {

			// Puts every fragment, including the attached edge pieces, back under parentTransform
			// at its recorded pose.
			child.transform.parent = parentTransform;
			child.transform.localScale = Vector3.one;
			child.transform.localPosition = glassPiecesDict[child.name].position;
			child.transform.localRotation = glassPiecesDict[child.name].rotation;
			
			Rigidbody childRigidbody = child.GetComponent<Rigidbody>();
			// Leaves the bodies non-kinematic but stilled. They stay inactive until the next
			// break.
			childRigidbody.isKinematic = false;
			childRigidbody.velocity = Vector3.zero;
			childRigidbody.angularVelocity = Vector3.zero;
			
			child.gameObject.SetActive(false);
		}
		
		Utilityx.SetVisibility(simpleBackboard, true);
		
		broken = false;
	}
}
