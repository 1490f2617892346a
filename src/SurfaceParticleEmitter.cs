/*
 * Emits one particle every 0.05 seconds, about twenty a second, at a randomly chosen vertex of the
 * assigned mesh, placed relative to the renderer's position.
 */
using UnityEngine;
using System.Collections;

public class SurfaceParticleEmitter : MonoBehaviour {

	public MeshFilter meshFilter;
	public MeshRenderer meshRenderer;
    public ParticleEmitter emitter ;
	
    void Start() {
		StartCoroutine(Emitter());
    }

	IEnumerator Emitter () {
		while (true) {
			// Until the mesh filter and emitter are assigned, it waits a frame and checks again.
			if (meshFilter == null || emitter == null) {
				yield return null;
				continue;
			}
			
			 Mesh theMesh   = meshFilter.mesh;
			
			Vector3 pos = theMesh.vertices[ Random.Range(0, theMesh.vertices.Length)] ;
			 emitter.Emit( meshRenderer.transform.position + pos, Vector3.zero, 1.0f, 1.0f, Color.white, Random.Range(0.0f, 359.0f), 0.0f) ;
			
			yield return new WaitForSeconds( 0.05f ) ;
		}
    }
}
