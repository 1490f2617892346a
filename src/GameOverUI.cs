using UnityEngine;

/// <summary>
/// Keeps track of the UI during a game over screen. 
/// </summary>
public class GameOverUI : UIScreen {
	
	// Inherits from UIScreen

}
