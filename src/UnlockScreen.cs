/*
 * Unlock panel used by the team store. It shows either a coin cost with the unlock button or a
 * "Level N" requirement, chosen from the player's current level.
 */
using UnityEngine;

public class UnlockScreen : UIScreen
{
    public UIButton unlockButton;
    public Transform costTransform;
    public Transform requiresTransform;
    public CCText costText;
    public CCText requiresText;

    private static UnlockScreen s_Instance = null;

    public static UnlockScreen i
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(UnlockScreen)) as UnlockScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one UnlockScreen in the scene.");
            }

            return s_Instance;
        }
    }

    void OnDisable()
    {
        s_Instance = null;
    }

    void OnEnable()
    {
        // Set on enable and cleared on disable, so i returns the active instance and otherwise
        // falls back to a scene search.
        s_Instance = this;
    }

    public void Show(int cost, int level)
    {
        // Example: a required level of 5 at player level 4 hides the button and shows "Level 5";
        // at level 5 or more the cost shows instead.
        if (LevelingScreen.i.CurrentLevel >= level)
        {
            Utilityx.SetVisibility(costTransform, true);
            Utilityx.SetVisibility(requiresTransform, false);

            costText.Text = cost.ToString("n0");

            unlockButton.Show();
        }
        else
        {
            Utilityx.SetVisibility(costTransform, false);
            Utilityx.SetVisibility(requiresTransform, true);

            requiresText.Text = "Level " + level.ToString();

            unlockButton.Hide();
        }
    }
}
