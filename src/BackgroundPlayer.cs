/*
 * Turns a Player into a dimmed, idle background figure with movement disabled, and destroys it at
 * quality levels 0 and 1.
 */
using UnityEngine;

public class BackgroundPlayer : MonoBehaviour {
	
	private Player player;

	void OnEnable () {
		
		player = GetComponent<Player>();
		
		player.mainRenderer.material.color = new Color(0.35f, 0.35f, 0.35f, 1.0f);
		
		player.enabled = false;
	}
	
	private void Start () {
		player.playerAnimator.SetIdle(101);
		player.characterController.enabled = false;
		
		if (QualitySettings.GetQualityLevel() <= 1) {
			Destroy(gameObject);
		}
	}
}
