/*
 * Holds one letter's effect state: its type, vertex positions, timing and index.
 */
using UnityEngine;

public class LetterEffect  {
	public LetterEffectType effect; 
	public Vector3[] startVertices; 
	public Vector3[] targetVertices; 
	public float time; // current
	public float length; 
	public int letterNum; 
}
