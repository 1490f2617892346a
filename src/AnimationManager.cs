/*
 * Holds inspector-tuned timings, jump heights and curves for shooting, blocking, dunking, passing
 * and other animations, and picks which dunk a player performs.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class AnimationManager : SingletonScript<AnimationManager> {

	public int forceDunkNum = 0;
	public bool debugForceDunk = false;

	public AnimationCurve shootHeightCurve;

	public float shootAnimationLength = 1f;
	public float blockAnimationLength = 1f;
    public float jumpBallAnimationLength = 1f;

	//height the player jump to for shoot, block, and jump ballanimation.
	public float shootJumpHeight = 5.2f;
	public float blockJumpHeight = 6.5f;
	public AnimationCurve blockHeightCurve;
	public AnimationCurve dunkSpeedCurve;
	public AnimationCurve turnCurve;
	public AnimationCurve stunBackwardsCurve;
    public AnimationCurve dribbleAnimationCurve;
	public AnimationCurve passHeightCurve;
    public AnimationCurve passSpeedCurve;
    
	/// <summary>
	/// Returns the same length for every dunk; dunkID is not read.
	/// </summary>
	public float GetDunkLength(int dunkID) {
		return 1.422f;
	}
    
    public AnimationCurve exponentialDropoffCurve;

    public float perfectShotTime = 0.8f;
    public float maxShotOffset = 0.15f;

    public int GetRandomDunkNum(bool isMainPlayer) {
        // Any value other than -1 overrides the random pick, offset by 1000; with the default of 0
        // every call returns 1000.
        if (forceDunkNum != -1) {
            return 1000 + forceDunkNum;
        }

        // Other players may draw from all dunks, the main player only from unlocked ones.
        if (!isMainPlayer) return CharacterManager.i.RandomDunk();

        else return CharacterManager.i.RandomUnlockedDunk();
    }

    public AnimationCurve shotDifficultyCurve;
    public AnimationCurve stealLikelyhoodCurve;
}
