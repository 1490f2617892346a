/*
 * Shows the locally stored score for the hotspots id, formatted with group separators, and slides
 * the screen in from the right. A static accessor returns the instance set while enabled. Without
 * one, it searches the scene and logs an error if none is found. Hide stops the slide helper
 * before hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighScoresScreen : UIScreen {
    static HighScoresScreen s_Instance = null;

    public Transform highScoreTransform;

    public static HighScoresScreen i {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(HighScoresScreen)) as HighScoresScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one HighScoresScreen in the scene.");
            }
            return s_Instance;
        }
    }

    void OnDisable() {
        s_Instance = null;
    }

    void OnEnable() {
        s_Instance = this;
    }

    public override void Show() {
        base.Show();

        string id = "HOTSPOTS_SCORE";

        highScoreTransform.Find("Score").GetComponent<CCText>().Text = SingletonScript<LocalHighScoreManager>.i.GetScore(id).ToString("n0");
        StartCoroutine("ShowHelper");
    }

    IEnumerator ShowHelper() {
        SlideIn.SlideInTransform(transform, 0.5f, Vector3.right * 0.5f);
        yield return new WaitForSeconds(4.5f);
    }

    public override void Hide() {
        StopCoroutine("ShowHelper");
        base.Hide();
    }
}
