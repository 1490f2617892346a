/*
 * Holds two inspector-set fields, a file name and a factor defaulting to 4.
 */
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
	public string fileName = "Screenshot";
	public int upscaleFactor = 4;
}
