/*
 * Shows or hides an indicator by enabling this object's Renderer, starting hidden from Awake.
 */
using UnityEngine;

public class WaitingForOpponentUI : SingletonScript<WaitingForOpponentUI>
{

    // Use this for initialization
    void Awake()
    {
        Hide();
    }

    public void Show()
    {
         GetComponent<Renderer>().enabled = true;
    }

    public void Hide()
    {
        GetComponent<Renderer>().enabled = false;
    }
}
