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

	void Update()
	{
		Player mainPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
		// Every frame turns the look-at target to the main player's head, so PlayerManager must
		// have a MainPlayer.
		animator.SetLookAtPosition(mainPlayer.HeadPosition());
	}
}
