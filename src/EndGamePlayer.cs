/*
 * On wake, lowers the Player's shadow to local y -0.06 and sets its animator to idle 0.
 */
using UnityEngine;

public class EndGamePlayer : MonoBehaviour
{
	private Player player;

	void Awake()
	{
		player = gameObject.GetComponent<Player>();

		player.shadowTransform.localPosition = new Vector3(player.shadowTransform.localPosition.x, 
			-0.06f, player.shadowTransform.localPosition.z);

		player.playerAnimator.SetIdle(0);
	}
}
