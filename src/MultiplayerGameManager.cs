/*
 * Holds whether the current game is multiplayer and the opponent's picks, each -1 until set.
 */
using UnityEngine;

public class MultiplayerGameManager : SingletonScript<MultiplayerGameManager> {
	public bool multiplayerGame;
	
	public int opponentSelectedCharacter = -1;
	public int opponentSelectedShoes = -1;
	public int opponentTeammateSelectedCharacter = -1;
	
	public int opponentSelectedBall = -1;
}
