/*
 * Drives a player's Animator from a gameplay State. SetState records the state and sets the
 * matching parameters and layer weights. Step clears one-shot bool flags once their animation is
 * playing and returns the state to Idle when layer 0 is back in Idle or the move blend tree. Step
 * reads layers 0, 2 and 4, with pass, catch and grab matched on layer 2. OnAnimatorIK pins both
 * hands to the target basket during dunks and eases the look-at weight toward the rim or the ball.
 * Awake needs CharacterManager, since it hashes one dunk state per entry of its dunks array.
 */
using System.Collections;
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
  public enum State
  {
    Idle,
    JumpBalling,
    Dunking,
    AlleyOoping,
    Blocking,
    Stealing,
    Passing,
    Catching,
    Grabbing,
    Shooting,
    Landing,
    BlockLanding,
    Hanging,
    Taunting,
    Stunned,
  }

  /// <summary>
  /// Change it through SetState, which also sets animator parameters and resets timeInCurrentState.
  /// </summary>
  public State state;

  public Animator animator;

  Player player;

  float lookWeight;
  public float lookSmoother = 3f;

  /// <summary>
  /// Seconds since the last SetState; Step waits until it exceeds 0.01 before returning to Idle, so
  /// a state set this frame is not undone before its animation begins.
  /// </summary>
  float timeInCurrentState;

  int idle;
  int face;

  int idleHash;
  int moveBlendHash;
  int shootHash;
  int passHash;
  int catchHash;
  int grabHash;
  int blockHash;
  int blockSlapHash;
  int stealHash;
  int landHash;
  int blockLandHash;
  int stunnedHash;
  int jumpBallHash;
  int hangHash1, hangHash2;
  int blinkHash;
  int[] dunkHashes;
  int dunkBlendTreeHash;

  float speed = 1f;

  bool taunting;

  public float Speed { get { return speed; } set { speed = value; } }
  public int Idle { get { return idle; } }
  public int Face { get { return face; } }
  public bool Taunting { get { return taunting; } }

  void Awake ()
  {
    // Full-path hashes that Step compares against AnimatorStateInfo.nameHash; a state or layer
    // renamed in the controller simply stops matching.
    idleHash = Animator.StringToHash("Base Layer.Idle");
    moveBlendHash = Animator.StringToHash("Base Layer.Move Blend Tree");
    shootHash = Animator.StringToHash("Base Layer.Shoot");
    blockHash = Animator.StringToHash("Base Layer.Block");
    stealHash = Animator.StringToHash("Base Layer.Steal");
    blinkHash = Animator.StringToHash("Blink.Blinking");
    landHash = Animator.StringToHash("Base Layer.Landing");
    blockLandHash = Animator.StringToHash("Base Layer.Block Landing");
    stunnedHash = Animator.StringToHash("Base Layer.Stunned");
    jumpBallHash = Animator.StringToHash("Base Layer.Jump Ball");
    passHash = Animator.StringToHash("Arms Layer.Pass");
    blockSlapHash = Animator.StringToHash("Arms Layer.Block Slap");
    catchHash = Animator.StringToHash("Arms Layer.Catch");
    grabHash = Animator.StringToHash("Arms Layer.Grab");

    // One hash per dunk, built from "Dunks." plus the dunk's name, so every dunk state in that
    // layer must carry exactly that name.
    dunkHashes = new int[SingletonScript<CharacterManager>.i.dunks.Length];
    for (int i = 0; i < SingletonScript<CharacterManager>.i.dunks.Length; i++)
    {
      dunkHashes[i] = Animator.StringToHash("Dunks." + SingletonScript<CharacterManager>.i.dunks[i].name);
    }

    hangHash1 = Animator.StringToHash("Dunks.Dunk Hang");
    hangHash2 = Animator.StringToHash("Dunks.Dunk Hang 0");
    dunkBlendTreeHash = Animator.StringToHash("Dunks.Dunk Blend Tree");

    animator.SetFloat("Speed", 0f);
  }

  void Start ()
  {
    player = gameObject.GetComponentUpwardsFrom<Player>();

    // Every layer above 0 starts at full weight; SetState later lowers or fades layers 1 and 2.
    for (int i = 1; i < animator.layerCount; i++)
    {
      animator.SetLayerWeight(i, 1f);
    }
  }

  public void Step ()
  {
    // During replay playback the animator is left untouched, including its speed.
    if (SingletonScript<ReplayManager>.Exists() && SingletonScript<ReplayManager>.i.PlayingBack) { return; }

    animator.speed = speed;

    // Speed and Direction are zeroed in single-player, and in multiplayer only when
    // player.ManageNetworkPlayer() returns true.
    if (!SingletonScript<MultiplayerGameManager>.i.multiplayerGame || player.ManageNetworkPlayer())
    {
      animator.SetFloat("Speed", 0f);
      animator.SetFloat("Direction", 0f);
    }

    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    AnimatorStateInfo shootInfo = animator.GetCurrentAnimatorStateInfo(1);
    AnimatorStateInfo armInfo = animator.GetCurrentAnimatorStateInfo(2);
    AnimatorStateInfo blinkInfo = animator.GetCurrentAnimatorStateInfo(4);

    // Reset taunt
    if (armInfo.nameHash == Animator.StringToHash("Score Taunts.1") ||
      armInfo.nameHash == Animator.StringToHash("Score Taunts.2") ||
      armInfo.nameHash == Animator.StringToHash("Score Taunts.3"))
    { animator.SetInteger("Taunt", 0); }

    // Reset bool flags
    if (stateInfo.nameHash == shootHash || IsDunkName(stateInfo))
    { animator.SetBool("Is Shooting", false); }

    // Each bool works as a one-shot flag: it is cleared once the animator has entered the matching
    // state, so it is no longer true when that state finishes.
    if (stateInfo.nameHash == stealHash)
    { animator.SetBool("Is Stealing", false); }

    if (stateInfo.nameHash == blockHash)
    { animator.SetBool("Is Blocking", false); }

    if (armInfo.nameHash == blockSlapHash)
    { animator.SetBool("Is Blocking Slap", false); }

    if (stateInfo.nameHash == jumpBallHash)
    { animator.SetBool("Is Jump Balling", false); }

    if (armInfo.nameHash == passHash)
    { animator.SetBool("Is Passing", false); }

    if (armInfo.nameHash == catchHash)
    { animator.SetBool("Is Catching", false); }

    if (armInfo.nameHash == grabHash)
    { animator.SetBool("Is Grabbing", false); }

    if (blinkInfo.nameHash == blinkHash)
    { animator.SetBool("Is Blinking", false); }

    if (stateInfo.nameHash == stunnedHash)
    { animator.SetBool("Is Stunned", false); }

    // taunting is cleared on any Step where layer 2 is not in one of the three Score Taunts
    // states.
    if (taunting &&
      armInfo.nameHash != Animator.StringToHash("Score Taunts.1") &&
      armInfo.nameHash != Animator.StringToHash("Score Taunts.2") &&
      armInfo.nameHash != Animator.StringToHash("Score Taunts.3"))
    {
      taunting = false;
    }

    if ((stateInfo.nameHash == idleHash || stateInfo.nameHash == moveBlendHash))
    {
      // Idle is restored only after layer 0 has settled in Idle or the move tree, with no
      // transition under way and more than 0.01 s in the state; each check then confirms that the
      // state's own animation is not playing. Shooting, Dunking, AlleyOoping, Blocking,
      // JumpBalling and Taunting are not reset here.
      if (state != State.Idle && !animator.IsInTransition(0) && timeInCurrentState > 0.01f)
      {
        if (state == State.Stealing && stateInfo.nameHash != stealHash)
        { SetState(State.Idle); }

        if (state == State.Hanging && (stateInfo.nameHash != hangHash1 && stateInfo.nameHash != hangHash2))
        { SetState(State.Idle); }

        if (state == State.Landing && stateInfo.nameHash != landHash)
        { SetState(State.Idle); }

        if (state == State.BlockLanding && stateInfo.nameHash != blockLandHash)
        { SetState(State.Idle); }

        if (state == State.Catching && armInfo.nameHash != catchHash)
        { SetState(State.Idle); }

        if (state == State.Grabbing && armInfo.nameHash != grabHash)
        { SetState(State.Idle); }

        if (state == State.Stunned && stateInfo.nameHash != stunnedHash)
        { SetState(State.Idle); }

        if (state == State.Passing && armInfo.nameHash != passHash)
        { SetState(State.Idle); }
      }
    }

    // When layer 0 is heading into Idle with an idle id outside 0 to 3, the id is reset to 0.
    if (animator.GetNextAnimatorStateInfo(0).nameHash == idleHash && idle != 0 && idle != 2 && idle != 3 && idle != 1)
    { SetIdle(0); }

    timeInCurrentState += Time.deltaTime;
  }

  void OnAnimatorIK ()
  {
    // The weight eased at the end of the previous call is applied here, so each change reaches the
    // pose one IK pass later.
    animator.SetLookAtWeight(lookWeight);

    // Dunk hands setup
    if (state == State.Dunking || state == State.Hanging || state == State.Landing)
    {
      // During Dunking, Hanging and Landing both hands are placed at the target basket's hand
      // targets, weighted by the animator's RHWeight float.
      Transform leftHandTarget = player.TargetBasket.LeftHandTarget();
      Transform rightHandTarget = player.TargetBasket.RightHandTarget();

      animator.SetIKPositionWeight(AvatarIKGoal.RightHand, animator.GetFloat("RHWeight"));
      animator.SetIKRotationWeight(AvatarIKGoal.RightHand, animator.GetFloat("RHWeight"));

      animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, animator.GetFloat("RHWeight"));
      animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, animator.GetFloat("RHWeight"));

      animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandTarget.position);
      animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandTarget.position);
    }

    if (state == State.Shooting || state == State.Landing)
    {
      if (state == State.Landing && player.HoldingBall)
      {
        animator.SetLookAtPosition(player.HoldingBall.transform.position);
      }
      else
      {
        animator.SetLookAtPosition(player.TargetBasket.RimEdgePosition());
      }
      // Exponential easing: with lookSmoother 3 at 60 fps, each pass closes about 5% of the
      // remaining gap to 1.
      lookWeight = Mathf.Lerp(lookWeight, 1f, Time.deltaTime * lookSmoother);
    }
    else
    {
      lookWeight = Mathf.Lerp(lookWeight, 0f, Time.deltaTime * lookSmoother);
    }
  }

  /// <summary>
  /// True for any registered dunk state or the dunk blend tree; Step uses it to clear Is Shooting
  /// once a dunk is playing.
  /// </summary>
  bool IsDunkName (AnimatorStateInfo stateInfo)
  {
    foreach (int hash in dunkHashes)
    {
      if (stateInfo.nameHash == hash)
      { return true; }
    }

    if (stateInfo.nameHash == dunkBlendTreeHash)
    { return true; }

    return false;
  }

  public void SetState (State newState)
  {
    // Blocking can only be left for BlockLanding; any other request, Idle included, is logged and
    // ignored.
    if (state == State.Blocking && newState != State.BlockLanding)
    {
      Debug.Log("can't set state to " + newState + ", blocking");
      return;
    }

    state = newState;
    timeInCurrentState = 0f;

    switch (state)
    {
      case State.Idle:
        animator.SetFloat("Direction", 0f);
        animator.SetFloat("Speed", 0f);
        animator.SetBool("Jump", false);

        animator.SetBool("Is Shooting", false);
        animator.SetBool("Is Blocking", false);
        animator.SetBool("Is Stealing", false);
        animator.SetBool("Is Grabbing", false);
        animator.SetBool("Is Catching", false);
        animator.SetBool("Is Passing", false);
        break;

      case State.Shooting:
        animator.SetBool("Has Ball", true);
        animator.SetBool("Is Shooting", true);
        animator.SetBool("Is Dunking", false);
        animator.CrossFade("Holding Ball", 0.1f, 2, 0f);
        // This cancels any FadeLayerWeight left running from Catching or Grabbing, which would
        // otherwise keep raising layer 1 while the 0.05 s fade below lowers it.
        StopAllCoroutines();
        animator.SetLayerWeight(2, 1f);
        StartCoroutine(FadeLayerWeight(1, 1f, 0f, 0.05f));
        break;

      case State.Dunking:
      case State.AlleyOoping:
        animator.SetBool("Is Shooting", true);
        animator.SetBool("Is Dunking", true);
        DropBall();
        // As in Shooting, a catch or grab fade-in still running would push layer 1 back up.
        StopAllCoroutines();
        animator.SetLayerWeight(1, 0f);
        break;

      case State.Blocking:
        animator.SetBool("Is Blocking", true);
        animator.SetBool("Is Blocking Slap", false);
        // Layer 2 is muted for the block; DunkSlap raises it back to 1.
        animator.SetLayerWeight(2, 0f);
        break;

      case State.Stealing:
        animator.SetBool("Is Stealing", true);
        break;

      case State.Passing:
        animator.SetBool("Is Passing", true);
        animator.SetLayerWeight(2, 1f);
        break;

      case State.Catching:
        animator.SetBool("Is Catching", true);
        animator.SetBool("Has Ball", true);
        animator.SetLayerWeight(2, 1f);
        // Layer 1 fades from 0 to 1 over 0.2 s.
        StartCoroutine(FadeLayerWeight(1, 0f, 1f, 0.2f));
        break;

      case State.Grabbing:
        animator.SetBool("Is Grabbing", true);
        animator.SetBool("Has Ball", true);
        animator.SetLayerWeight(2, 1f);
        StartCoroutine(FadeLayerWeight(1, 0f, 1f, 0.2f));
        break;

      case State.Stunned:
        animator.SetBool("Is Stunned", true);
        break;

      case State.JumpBalling:
        animator.SetBool("Is Jump Balling", true);
        break;

      case State.Hanging:
        animator.SetInteger("LandHang", 0);
        break;

      case State.Landing:
        break;
    }
  }

  /// <summary>
  /// Moves the weight one step per frame, then sets end exactly, since the last frame's
  /// timer/length stays below 1; length 0.2 with 0.05 s frames gives about 0, 0.25, 0.5, 0.75, then
  /// 1.
  /// </summary>
  IEnumerator FadeLayerWeight (int layerNum, float start, float end, float length)
  {
    animator.SetLayerWeight(layerNum, start);
    float timer = 0f;
    while (timer < length)
    {
      animator.SetLayerWeight(layerNum, Mathf.Lerp(start, end, timer / length));
      timer += Time.deltaTime;
      yield return null;
    }
    animator.SetLayerWeight(layerNum, end);
  }

  public void DropBall ()
  {
    animator.SetBool("Has Ball", false);
  }

  public void ShootRelease ()
  {
    DropBall();
  }

  public void FinishedDunking ()
  {
    animator.SetBool("Is Dunking", false);
  }

  public void DunkSlap ()
  {
    animator.SetBool("Is Blocking Slap", true);
    animator.SetLayerWeight(2, 1f);
  }

  public void Taunt (int tauntNum = -1)
  {
    // -1 selects taunt 1; Step resets the Taunt integer to 0 once a Score Taunts state is playing.
    if (tauntNum == -1)
    { animator.SetInteger("Taunt", 1); }
    else
    { animator.SetInteger("Taunt", tauntNum); }

    taunting = true;
  }

  public void SetFace (int id)
  {
    face = id;
    animator.SetInteger("Face", id);
  }

  public void SetIdle (int id)
  {
    idle = id;
    animator.SetInteger("Idle", id);
  }

  /// <summary>
  /// Normalized time of the layer's current state: the integer part counts completed loops and the
  /// fraction is progress through the current one.
  /// </summary>
  public float AnimationTime (int layer)
  {
    return animator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
  }

  /// <summary>
  /// Every state except Idle, Catching and Taunting counts as one-shot;
  /// PlayerControlState.MoveToTargets does no forced movement while this is true.
  /// </summary>
  public bool PlayingOneShotAnimation ()
  {
    return state == State.Shooting ||
           state == State.Dunking ||
           state == State.Blocking ||
           state == State.Stealing ||
           state == State.AlleyOoping ||
           state == State.Hanging ||
           state == State.Landing ||
           state == State.BlockLanding ||
           state == State.Stunned ||
           state == State.Grabbing ||
           state == State.JumpBalling ||
           state == State.Passing;
  }
}
