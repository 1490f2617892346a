/*
 * Holds the post-game screen's scene references, mostly transforms for its parts and camera views,
 * and exposes the single instance through a static accessor. The accessor searches the scene only
 * when no enabled instance has registered itself. If the search finds nothing, it logs an error
 * and returns null.
 */
using UnityEngine;

/// <summary>
/// Post-game screen: the transforms of its views. GameManager reads startGameViewTransform.
/// </summary>
public class PostGameScreen : UIScreen
{
    public CCText headerTex;
    public Transform[] arrowTransforms;
    public Transform challengesTransform;
    public Transform coinsEarnedTransform;
    public Transform highScoreTransform;
    public Transform endGameViewTransform;
    public Transform endGameTransform;
    public Transform startGameViewTransform;
    Transform arcadeTransform;
    
    #region Singleton
    static PostGameScreen s_Instance = null;
    public static PostGameScreen i {
        get
        {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(PostGameScreen)) as PostGameScreen;

                if (s_Instance == null) {
                    Debug.Log("Error: There needs to be exactly one PostGameScreen in the scene.");
                }
            }

            return s_Instance;
        }
    }
    #endregion

    void OnDisable () {
        s_Instance = null;
    }

    void OnEnable () {
        s_Instance = this;
    }
}
