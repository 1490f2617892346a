/*
 * Runs the scratch-off reward window. Show makes the window visible, blocks input, slides and
 * rotates it in, and returns the ShowHelper coroutine. After the slide, ShowHelper spawns one
 * reward under each reward transform, waits for a scratch and then for Continue, grows and gives
 * the chosen reward, waits for the coins to finish updating, and hides the window. Finished
 * receives the scratched item, records it and picks the reward at the same index. DisableOthers
 * disables every other item. Hide destroys the spawned rewards and turns the input blockers off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardScreen : SingletonScript<RewardScreen> {
    // Sound
    public UIButton continueButton; // continue button
    public AudioCrumb challengeCompleted;                   // Sound for sucessfully completing a challenge
    public AudioClip presentWinningsClip;                   // the sound of presenting the winning scratch-off

    public ParticleSystem[] completedParticles;     // Particle effect when a challenge is completed
    public ScratchOffItem[] scratchOffItems;
    ScratchOffItem chosenItem;

    public Transform[] rewardTransforms; // spawn rewards here
    public ScratchReward coinReward;
    public ScratchReward coinRewardHigh;
    public ScratchReward teamReward;
    public ScratchReward dunkReward;
    public ScratchReward ballReward;
    public ScratchReward shoeReward;

    public Transform rewardViewTransform;                   // Transform that the camera zooms in on as the screen slides in.
    public Transform windowTransform;                       // Window transform thats is spot lit by the directional lights.
    public AnimationCurve slideInCurve;                     // Slide in PW window.

    public Collider inputBlocker;

    bool visible;
    /// <summary>
    /// Spawned rewards, in rewardTransforms order. Finished indexes this list by the scratched
    /// item's position in scratchOffItems, so the two arrays have to line up.
    /// </summary>
    List<ScratchReward> possibleRewards = new List<ScratchReward>();
    bool hasScratched;
    ScratchReward scratchReward; // the one that is revealed
	bool continuePressed;
    Vector3 windowPos;
    
    public bool Visible {
        get { return visible; }
    }
	
	void Awake() {
        // The rest position is captured before Hide runs or anything moves the window. Every slide
        // ends here.
        windowPos = windowTransform.localPosition;
        Hide();
    }

    public void Hide() {
        Utilityx.SetVisibility(transform, false);
        visible = false;

        // Hide runs from Awake and at the end of ShowHelper. Destroying the spawned rewards and
        // clearing the list lets the next Show start empty.
        foreach (ScratchReward sr in possibleRewards) {
            Destroy(sr.gameObject);
        }
        foreach (ScratchOffItem item in scratchOffItems) {
            item.Hide();
            item.GetComponent<AudioSource>().Stop();
        }

        inputBlocker.enabled = false;
        // The GameCamera's blocker is changed only when a GameCamera exists in the scene.
        if (FindObjectOfType(typeof(GameCamera))) {
            GameCamera.i.inputBlocker.enabled = false;
        }
        possibleRewards.Clear();
    }

    public Coroutine Show() {
        visible = true;
        chosenItem = null;
        hasScratched = false;
        continuePressed = false;

        Utilityx.SetVisibility(transform, true);

        inputBlocker.enabled = true;
        if (FindObjectOfType(typeof(GameCamera))) {
            GameCamera.i.inputBlocker.enabled = true;
        }

        // The slide lasts 1.2 s, the same delay ShowHelper waits before snapping the window home
        // and spawning rewards.
        StartCoroutine(SlideInTransform(windowTransform, 1.2f, Vector3.up * 4));
        RotateIn.RotateInTransform(windowTransform, 0.9f, new Vector3(0,0,5));
        
        foreach(ScratchOffItem so in scratchOffItems) {
            so.Show();
        }

        UIManager.i.showDialogSliding.Play();

        continueButton.Hide();
        // Callers can yield on the returned Coroutine to wait until the reward has been given and
        // the window hidden.
        return StartCoroutine(ShowHelper(1.2f));
    }

    IEnumerator SlideInTransform(Transform t, float length, Vector3 startOffset) {
        float timer = 0;
        Vector3 offsetPos = windowPos + startOffset;

        while(timer < length) {
            t.localPosition = Vector3.Lerp(offsetPos, windowPos, slideInCurve.Evaluate(timer / length));

            // Dividing by timeScale counts real time. At a timeScale of 0.5, each frame adds twice
            // its scaled delta, so the slide still takes 1.2 real seconds.
            timer += Time.deltaTime / Time.timeScale;
            yield return null;
        }
        t.localPosition = windowPos;
    }

    IEnumerator ShowHelper(float waitTime) {
        // Read once and passed to PossibleReward for every slot.
        bool multiplayerGame = FindObjectOfType(typeof(GameManager)) != null && GameManager.i.MultiplayerGame;
        // Show scratchoff window
        yield return new WaitForSeconds(waitTime);

		windowTransform.localPosition = windowPos;

        foreach (Transform rt in rewardTransforms) {
            PossibleReward pr = CharacterManager.i.PossibleReward(multiplayerGame);
            ScratchReward sr = Instantiate(PrefabForReward(pr.type, pr.number));
            sr.transform.parent = rt;
            sr.transform.localPosition = Vector3.zero;
            sr.transform.localRotation = Quaternion.identity;
            sr.Set(pr.number);
            possibleRewards.Add(sr);
        }

        while (!hasScratched) {
            yield return null;
        }

        while(!continuePressed) {
            yield return null;
        }

        // animate the winnings
        yield return StartCoroutine(AnimateWinnings(scratchReward));

        yield return new WaitForSeconds(0.2f);

        // Waits for the coin counter to finish before the final pause and Hide.
        while (CurrencyManager.i.CoinsAreUpdating()) {
            yield return null;
        }

        // Wait a little longer so the other UI stuff has time to appear.
        yield return new WaitForSeconds(1.5f);

        Hide();
    }

    IEnumerator AnimateWinnings(ScratchReward reward) {
        float timer = 0;
        float length = 1.6f;
        Vector3 startScale = reward.transform.localScale;

        SingletonScript<AudioManager>.i.PlayClipAtPosition(presentWinningsClip, transform.position, 1f, Random.Range(0.9f, 1f));
        
        while (timer < length) {
            // Scale eases from 1x to 1.4x over 1.6 s, using scaled time unlike the slide. Give
            // runs only after the growth finishes.
            reward.transform.localScale = Vector3x.Hermite(startScale, startScale*1.4f, timer / length);
            timer += Time.deltaTime;
            yield return null;
        }

        reward.Give();

    }

    public void Finished(ScratchOffItem so) {
        // Only the first scratch counts. Later calls return without changing the choice.
        if (hasScratched) {
            return;
        }
        
        chosenItem = so;
        hasScratched = true;
        // Continue appears only after a scratch, which guarantees chosenItem is set when
        // ContinuePressed runs.
        continueButton.Show();

        // The reward at the scratched item's index is the one revealed; scratching the second item
        // reveals possibleRewards[1].
        for (int i = 0;i < scratchOffItems.Length;i++) {
            if (scratchOffItems[i] == so) {
                scratchReward = possibleRewards[i];
            }
        }
    }

    public void DisableOthers(ScratchOffItem so) {
        foreach (ScratchOffItem item in scratchOffItems) {
            if (item != so) {
                item.Disable();
            }
        }
    }

    void ContinuePressed() {
		continuePressed = true;
        UIManager.i.PlaySound(UISound.MainButton);
        chosenItem.HidePlane();
        continueButton.Hide();
    }

    ScratchReward PrefabForReward(ScratchRewardType type, int amount) {
        if (type == ScratchRewardType.Coins) {
            // Coin amounts of 1000 or more use coinRewardHigh, so 999 gives coinReward. An unknown
            // type logs an error and returns null.
            if (amount >= 1000) {
                return coinRewardHigh;
            }
            else {
                return coinReward;
            }
        }
        else if (type == ScratchRewardType.Dunk) {
            return dunkReward;
        }
        else if (type == ScratchRewardType.Team) {
            return teamReward;
        }
        else if (type == ScratchRewardType.Shoes) {
            return shoeReward;
        }
        else if (type == ScratchRewardType.Ball) {
            return ballReward;
        }
        else {
            Debug.Log("Error, no reward of type: " + type);
            return null;
        }
    }
}
