/*
 * Caches this object's Player and that player's PlayerAnimator each time it is enabled, and
 * exposes both read-only.
 */
using UnityEngine;

public class TitlePlayer : MonoBehaviour
{
  Player player;
  PlayerAnimator playerAnimator;

  public Player Player { get { return player; } }
  public PlayerAnimator PlayerAnimator { get { return playerAnimator; } }

  public int idleAnimation = 1;

  void OnEnable ()
  {
    player = GetComponent<Player>();
    playerAnimator = player.playerAnimator;
  }

  public void StartShooting ()
  {

  }
}
