/*
 * Adjusts settings once at load: drops to quality level 0 below shader level 30, and uses fewer
 * physics solver iterations at level 0 or 1.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {

    void Awake() {

        // Lower the quality for this session on certain platforms
        if (SystemInfo.graphicsShaderLevel < 30) {
            QualitySettings.SetQualityLevel(0);
        }

        // If the quality level is low, use this to help preserve frame rate with physics
        if (QualitySettings.GetQualityLevel() <= 1) {
            Physics.solverIterationCount = 3;
        }

        Debug.Log("Using quality level: " + QualitySettings.GetQualityLevel());
    }

}
