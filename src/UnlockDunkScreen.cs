/*
 * Panel that offers an unlock for a coin cost, or shows the level required when the player's level
 * is too low. It keeps a static instance that is found on first use.
 */
using UnityEngine;

public class UnlockDunkScreen : UIScreen
{
    public UIButton unlockButton;
    public UIButton previewButton;

    public Transform costTransform;
    public Transform requiresTransform;

    public CCText costText;
    public CCText requiresText;

    private static UnlockDunkScreen s_Instance = null;

    public static UnlockDunkScreen i
    {
        get
        {
            // OnDisable clears the instance, so after the object is disabled the getter searches
            // the scene again, and FindObjectOfType finds only active objects.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(UnlockDunkScreen)) as UnlockDunkScreen;
                if (s_Instance == null)
                    Debug.Log("Error: There needs to be exactly one UnlockDunkScreen in the scene.");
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
        s_Instance = this;
    }

    public void Show(int cost, int level)
    {
        // At or above the level it shows the cost with thousands separators (12500 as "12,500"
        // under an English culture) and the unlock button.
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
