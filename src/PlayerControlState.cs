/*
 * Overrides a player's input by steering it toward a single target: a court point clamped to the
 * court, a GameObject, or a Ball. The SetTarget overloads choose the target and set the player to
 * Idle. MoveToTargets then calls player.Move with a flat unit direction until AtTarget reports
 * arrival within 0.4 units, or possession of a target ball. Movement happens only while
 * controlState is not None, the player is grounded and no one-shot animation is playing. The
 * arrival callback runs once and is then dropped.
 */
using System;
using UnityEngine;

/// <summary>
/// Overrides player input
/// </summary>
public enum ControlState
{
  None,
  MoveToPoint,
  MoveToObject,
  MoveToFocusObject,
  MoveToBall,
}

/// <summary>
/// Forces player to move in a direction
/// </summary>
public class PlayerControlState : MonoBehaviour
{
  /// <summary>
  /// Only None is tested: it turns MoveToTargets off, and the other values steer the same way.
  /// </summary>
  ControlState controlState;
  GameObject targetObj;
  Ball targetBall;
  /// <summary>
  /// Vector3x.Infinity marks "no point target"; HasTarget and AtTarget test its x, since Vector3's
  /// approximate == finds infinity unequal to itself.
  /// </summary>
  Vector3 targetPos = Vector3x.Infinity;
  Action<PlayerControlState> arrivedAtTargetCallback;
  Player player;
  /// <summary>
  /// Exposed through ForcedToPointSpeedMult; every SetTarget resets it to 1.
  /// </summary>
  float forcedToPointSpeedMult = 1f;

  public ControlState ControlState { get { return controlState; } }
  public float ForcedToPointSpeedMult { get { return forcedToPointSpeedMult; } }

  void Start ()
  {
    player = gameObject.GetComponentUpwardsFrom<Player>();
  }

  public void SetControlState (ControlState s)
  {
    controlState = s;
    targetObj = null;
    // Point and object targets are cleared, but a ball target and the callback are kept.
    targetPos = Vector3x.Infinity;
  }

  public void SetTarget (GameObject obj, Vector3 point)
  {
    SetTarget(obj, point, null);
  }

  public void SetTarget (GameObject obj, Vector3 point, Action<PlayerControlState> callback)
  {
    arrivedAtTargetCallback = callback;
    // The new target replaces a ball target too, as SetTarget(Ball) replaces these.
    targetBall = null;
    // An object target wins, and the point is discarded.
    if (obj != null)
    {
      targetPos = Vector3x.Infinity;
      targetObj = obj;
    }
    else
    {
      //check to make sure that the point they chose is in the court
      float courtXMax = Court.current.width * .5f;
      float courtZMax = Court.current.depth * .5f;

      // x is clamped to plus or minus half the width and z to plus or minus half the depth; on a
      // court 20 wide, x 14 becomes 10. ConstrainToCourt then applies its own limits, and y is
      // dropped to 0.
      if (point.x < -courtXMax)
      {
        point.x = -courtXMax;
      }
      else if (point.x > (courtXMax))
      {
        point.x = courtXMax;
      }
  
      if (point.z < -courtZMax)
      {
        point.z = -courtZMax;
      }
      else if (point.z > courtZMax)
      {
        point.z = courtZMax;
      }

      targetPos = Court.ConstrainToCourt(new Vector3(point.x, 0, point.z));
      targetObj = null;
    }

    forcedToPointSpeedMult = 1f;

    player.State = PlayerAnimator.State.Idle;
  }

  public void SetTarget (Ball b)
  {
    // Point and object targets are dropped; any earlier callback is kept.
    ClearTargets();
    targetBall = b;

    forcedToPointSpeedMult = 1f;

    player.State = PlayerAnimator.State.Idle;
  }

  public void ClearTargets ()
  {
    targetObj = null;
    targetBall = null;
    targetPos = Vector3x.Infinity;
  }

  public void SetMovementSpeed (float speed)
  {
    forcedToPointSpeedMult = speed;
  }

  public void MoveToTargets ()
  {
    // The position is flattened to y 0 so that steering stays horizontal.
    Vector3 pos = new Vector3(transform.position.x, 0f, transform.position.z);

    if (!HasTarget())
    { return; }

    if (player.playerAnimator.PlayingOneShotAnimation())
    { return; }

    if (controlState == ControlState.None)
    { return; }

    if (!player.characterController.isGrounded)
    { return; }

    if (AtTarget())
    {
      // Point targets, and ball targets once held, are cleared on arrival; an object target stays,
      // so later calls see AtTarget true again without moving, while the callback has already run
      // once.
      if ((targetBall != null && player.HoldingBall == targetBall) || targetPos.x != Mathf.Infinity)
      { ClearTargets(); }

      if (arrivedAtTargetCallback != null)
      {
        arrivedAtTargetCallback(this);
        arrivedAtTargetCallback = null;
      }
    }
    else
    {
      Debug.DrawLine(transform.position, targetPos, Color.red, 0f);

      // Steering order is point, then object, then ball; AtTarget picks ball first, then point,
      // then object.
      if (targetPos.x != Mathf.Infinity)
      {
        Vector3 movementDirection = (targetPos - pos).normalized;
        movementDirection.y = 0f;
        player.Move(movementDirection);
      }
      else if (targetObj != null)
      {
        Vector3 movementDirection = (targetObj.transform.position - pos).normalized;
        movementDirection.y = 0f;
        player.Move(movementDirection);
      }
      else if (targetBall != null)
      {
        Vector3 movementDirection = (targetBall.transform.position - pos).normalized;
        movementDirection.y = 0f;
        player.Move(movementDirection);
      }
    }
  }

  public bool HasTarget ()
  {
    return targetPos.x != Mathf.Infinity || targetObj != null || targetBall != null;
  }

  public bool AtTarget ()
  {
    // The player's own position is constrained to the court first, so arrival is measured as if
    // the player stood inside it.
    Vector3 pos = Court.ConstrainToCourt(new Vector3(transform.position.x, 0f, transform.position.z));
    Vector3 flatTarget = new Vector3();

    if (targetBall != null)
    { flatTarget = new Vector3(targetBall.transform.position.x, 0f, targetBall.transform.position.z); }
    else if (this.targetPos.x != Mathf.Infinity)
    { flatTarget = new Vector3(this.targetPos.x, 0f, this.targetPos.z); }
    else if (targetObj != null)
    { flatTarget = new Vector3(targetObj.transform.position.x, 0f, targetObj.transform.position.z); }

    if (targetBall != null && player.HoldingBall == targetBall)
    { return true; }

    // Arrival means within 0.4 units, a squared distance of 0.16; with no target at all, AtTarget
    // returns true.
    if (targetBall != null || this.targetPos.x != Mathf.Infinity || targetObj != null)
    { return (pos - flatTarget).sqrMagnitude < 0.4f * 0.4f; }

    return true;
  }
}
