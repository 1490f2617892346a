using UnityEngine;

public class FreeThrowBot : MonoBehaviour
{
	private Player player;
	private Animator animator;

	void OnEnable()
	{
		player = GetComponent<Player>();
		animator = player.animator;
	}

	void OnAnimatorIK()
	{
		// Each IK pass, the only time the animator takes a look-at target, turns it to the main
		// player's head, so PlayerManager must have a MainPlayer.
		animator.SetLookAtPosition(SingletonScript<PlayerManager>.i.MainPlayer.HeadPosition());
	}
}
