/*
 * Forwards pause-menu button presses to the GameManager. Each handler plays the main button sound,
 * then, if a GameManager is found in the scene, sends a message of the same name to its game
 * object. A static accessor finds the instance when it is first needed, and OnEnable and OnDisable
 * keep it matched to the enabled component. Start points the button's target at the GameManager
 * when none was assigned, and fetches the camera tagged UICamera for raycasting.
 */
using UnityEngine;

public class PauseButton : UIButton
{
    static PauseButton s_Instance = null;
    public static PauseButton i {
        get
        {
            // The scene is searched only when no enabled instance has registered itself. If none
            // is found, an error is logged and null is returned.
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(PauseButton)) as PauseButton;

                if (s_Instance == null) {
                    Debug.Log("Error: There needs to be exactly one PauseButton in the scene.");
                }
            }

            return s_Instance;
        }
    }
    
    void OnDisable () {
        s_Instance = null;
    }

    void OnEnable () {
        s_Instance = this;
    }

	void Start ()
    {
        // A target assigned in the inspector is kept. The GameManager is used only if it exists
        // when Start runs.
        if (target == null && GameManager.Exists()) {
            target = GameManager.i.gameObject;
        }

        raycastCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
    }

    void Pause() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("Pause");
        }
    }

    void ResumeButtonPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("ResumeButtonPressed");
        }
    }

    void RetryButtonPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("RetryButtonPressed");
        }
    }

    void ReplayButtonPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("ReplayButtonPressed");
        }
    }

    void StatsButtonPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("StatsButtonPressed");
        }
    }

    void QuitButtonPressed() {
        UIManager.i.PlaySound(UISound.MainButton);
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("QuitButtonPressed");
        }
    }
}
