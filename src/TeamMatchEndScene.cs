/*
 * Stages the end of a team match season. Show makes the scene visible and spawns two bots as posed
 * figures, the selected character on the left and its counterpart on the right, then runs a camera
 * pan. The win count from TeamMatchManager decides the extras: three or more wins start a looping
 * celebration for both figures, and a full season also turns on the fireworks. Hide hides the
 * scene and destroys both figures, and Awake calls Hide so the scene starts out hidden.
 */
using UnityEngine;
using System.Collections;

public class TeamMatchEndScene : SingletonScript<TeamMatchEndScene>
{
    public Transform cameraView;
    public Transform cameraView2;
    public Transform straightOnCameraView;
    
    public Transform leftPlayerTrans;
    public Transform rightPlayerTrans;
    
    public GameObject fireworksGO;
    
    public Transform background;
    public Transform vsTransform;
    
    Player mainPlayer;
    Player otherPlayer;
    
    private void Awake()
    {
        Hide();
    }
    
    public void Show()
    {
        Utilityx.SetVisibility(transform, true);
        
        //Add a player
        mainPlayer = PlayerManager.i.AddBot(leftPlayerTrans.position, 0, CharacterManager.i.SelectedCharacterID).Player;
        // With both the Bot and Player components disabled, the figure is left standing where the
        // next lines place it, with no AI or player logic moving it.
        mainPlayer.GetComponent<Bot>().enabled = false;
        mainPlayer.enabled = false;
        mainPlayer.transform.position = leftPlayerTrans.position;
        mainPlayer.transform.rotation = leftPlayerTrans.rotation;
        
        //Add the other player
        otherPlayer = PlayerManager.i.AddBot(rightPlayerTrans.position, 0, CharacterManager.i.OtherCharForID(CharacterManager.i.SelectedCharacterID)).Player;
        otherPlayer.GetComponent<Bot>().enabled = false;
        otherPlayer.enabled = false;
        otherPlayer.transform.position = rightPlayerTrans.position;
        otherPlayer.transform.rotation = rightPlayerTrans.rotation;
        
        Camera.main.fieldOfView = 38f;
        
        int wins = TeamMatchManager.i.GetWins();

        //Crowd goes wild for 3+ wins
        if (wins >= 3) {
            StartCoroutine( WinAnimationHelper(wins, mainPlayer) );
            StartCoroutine( WinAnimationHelper(wins, otherPlayer) );
        }
        
        //Fireworks for 5 wins
        if (wins == TeamMatchManager.SeasonLength) {
            fireworksGO.SetActive(true);
        }

        //We have a custom camera for the final win screen
        GameCamera.i.SetState( GameCamera.State.FollowTransform, false );
        GameCamera.i.FollowTransform = cameraView;
        GameCamera.i.smoothing = 1000;
		
		GameCamera.i.SetState( GameCamera.State.Action, false );
        
        CameraUtilities.PanCamera(cameraView, cameraView2, 2f, false, Vector3InterpolationFunction.Hermite);
    }
    
    IEnumerator WinAnimationHelper (int wins, Player player)
    {
        // Repeats until the coroutine is stopped: a random idle is held for 1 second, then idle 0
        // is set, then a pause of 3 to 8 seconds follows.
        while (true) {
            int idleAnimation1 = -1;
            int idleAnimation2 = -1;
            int idleAnim = -1;
            
            if (wins >= 3) {
                // Random.Range(0, 2) returns 0 or 1. Each candidate is 300 or 103 on a coin toss,
                // and one candidate is picked, so 300 and 103 each come out half the time.
                idleAnimation1 = Random.Range(0, 2) == 0 ? 300 : 103;
                idleAnimation2 = Random.Range(0, 2) == 0 ? 103 : 300;
                idleAnim = Random.Range(0, 2) == 0 ? idleAnimation1 : idleAnimation2;
            }
            else {
                idleAnimation1 = Random.Range(0, 2) == 0 ? 102 : 0;
                idleAnimation2 = Random.Range(0, 2) == 0 ? 102 : 0;
                idleAnim = Random.Range(0, 2) == 0 ? idleAnimation1 : idleAnimation2;
            }
            
            player.playerAnimator.SetIdle(idleAnim);
            
            yield return new WaitForSeconds(1f);
            
            player.playerAnimator.SetIdle(0);
            
            yield return new WaitForSeconds(Random.Range(3f, 8f));
        }
    }
    
    public void Hide()
    {
        Utilityx.SetVisibility(transform, false);
        
        // The whole figures go, not just their Player parts; none are there before the first show.
        if (mainPlayer) Destroy(mainPlayer.gameObject);
        if (otherPlayer) Destroy(otherPlayer.gameObject);
    }
}
