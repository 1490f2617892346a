/*
 * Shows and hides the pause menu by switching every child Renderer and UIButton together. It also
 * relays its button events by message name to the GameManager's game object, if a GameManager is
 * in the scene. Unlike PauseButton, these relays play no sound.
 */
using UnityEngine;

public class PauseScreen : SingletonScript<PauseScreen>
{
    // Collect the UI in the pause menu.
    public void Show() {
        // Children are collected on every call, so items added under the menu later are included.
        // GetComponentsInChildren skips inactive children by default.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        UIButton[] buttons = GetComponentsInChildren<UIButton>();

        foreach (Renderer renderer in renderers) {
            renderer.enabled = true;
        }

        foreach (UIButton button in buttons) {
            button.Show();
        }
    }

    public void Hide() {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        UIButton[] buttons = GetComponentsInChildren<UIButton>();

        foreach (Renderer renderer in renderers) {
            renderer.enabled = false;
        }

        foreach (UIButton button in buttons) {
            button.Hide();
        }
    }

    /// <summary>
    /// Each relay checks with FindObjectOfType first, so the press does nothing when there is no
    /// GameManager.
    /// </summary>
    void ResumeButtonPressed() {
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("ResumeButtonPressed");
        }
    }

    void RetryButtonPressed() {
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("RetryButtonPressed");
        }
    }

    void StatsButtonPressed() {
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("StatsButtonPressed");
        }
    }

    void ReplayButtonPressed() {
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("ReplayButtonPressed");
        }
    }

    void QuitButtonPressed() {
        if (FindObjectOfType(typeof(GameManager)) != null) {
            GameManager.i.gameObject.SendMessage("QuitButtonPressed");
        }
    }
}
