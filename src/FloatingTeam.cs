/*
 * Marks one team tile: Awake takes its button and sets the logo's _Saturation to 1. EnableSpinning
 * adds a Pulse with fixed settings, DisableSpinning removes one if present, and Unlock hides the
 * lock's renderer.
 */
using UnityEngine;

public class FloatingTeam : MonoBehaviour
{
    public int teamNum = -1;
    public Transform lockTransform;
    public Transform logoTransform;
    public UIButton button;

    void Awake()
    {
        button = gameObject.GetComponent<UIButton>();
        // material gives this logo its own instance, so the change does not reach other tiles.
        logoTransform.GetComponent<Renderer>().material.SetFloat("_Saturation", 1f);
    }

    public void DisableSpinning()
    {
        Pulse pulse = transform.GetComponent<Pulse>();
        if (pulse != null)
        {
            Destroy(pulse);
        }
    }

    public void EnableSpinning()
    {
        Pulse pulse = gameObject.AddComponent<Pulse>();
        pulse.maxScale = 1.16f;
        pulse.length = 2f;
    }

    public void Unlock()
    {
        lockTransform.GetComponent<Renderer>().enabled = false;
    }
}
