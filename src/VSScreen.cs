/*
 * Runs the versus intro before a match and a matching end-of-game view. ShowHelper stands the
 * players on marked spots, tints the left and right backgrounds and flags with team colours,
 * darkens the court and pans the camera. After 3.5 seconds it fades the intro out, sends the
 * players walking to their start points and destroys this object. ShowEndGameHelper restages the
 * two players with the winner's pose and swipes in from black. Hide and the title-launched and
 * new-game events each restore the court colour and destroy the object, which also stops its
 * coroutines.
 */
using UnityEngine;
using System.Collections;

public class VSScreen : SingletonScript<VSScreen>
{

    public Transform cameraView;
    public Transform cameraView2;

    public Transform straightOnCameraView;

    public Transform background;
    public Transform vsTransform;

    public Transform[] challengePlayerTransforms;
    public Transform[] arcadePlayerTransforms;
    public Transform[] leftBackgrounds;
    public Transform[] rightBackgrounds;

    public GameObject flagContainer;
    public Renderer[] flags;

    void OnDisable()
    {
        // Unsubscribed on disable, so a destroyed screen no longer receives the static events.
        TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
        GameManager.newGameEvent -= newGameEvent;
    }

    void OnEnable()
    {
        TitleManager.titleLaunchedEvent += titleLaunchedEvent;
        GameManager.newGameEvent += newGameEvent;
    }

    void Start()
    {
        // At quality level 0 the flags are removed; later code checks flagContainer for null
        // before touching them.
        if (QualitySettings.GetQualityLevel() == 0)
        {
            Destroy(flagContainer);
        }
    }

    /// <summary>
    /// Callers can yield on the returned Coroutine to wait for the whole intro, which ends by
    /// destroying this object.
    /// </summary>
    public Coroutine Show(GameType type, bool firstGame)
    {
        return StartCoroutine(ShowHelper(type, firstGame));
    }

    IEnumerator ShowHelper(GameType type, bool firstGame)
    {
        Utilityx.SetVisibility(transform, true);

        Camera.main.fieldOfView = 38;

        Material courtMat = Court.current.surfaceRenderer.material;

        if (type == GameType.Arcade)
        {
            int[] playerIDs = new int[4] {SingletonScript<CharacterManager>.i.SelectedCharacterID, SingletonScript<CharacterManager>.i.OtherCharForID(SingletonScript<CharacterManager>.i.SelectedCharacterID),
                SingletonScript<PlayerManager>.i.OpponentID, SingletonScript<CharacterManager>.i.OtherCharForID(SingletonScript<PlayerManager>.i.OpponentID)};


            for (int i = 0; i < 4; i++)
            {
                Transform spot = arcadePlayerTransforms[i];

                Player standingPlayer = SingletonScript<PlayerManager>.i.Players[i];

                standingPlayer.transform.position = spot.position;
                standingPlayer.transform.rotation = spot.rotation;

				// One chance in three (the integer Range excludes 3) of idle pose 102 or 103, each
				// equally likely.
				if (Random.Range (0, 3) == 0)
				{
					int idleAnimation = Random.Range (0, 2) == 0 ? 102 : 103;
					standingPlayer.playerAnimator.SetIdle(idleAnimation);
				}
            }
        }
        else
        {
            // True offline or on the server; a multiplayer client swaps spots 0 and 2 between the
            // two players.
            bool defaultTeams = !MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer;

            Transform player0Spot = defaultTeams ? arcadePlayerTransforms[0] : arcadePlayerTransforms[2];

            SingletonScript<PlayerManager>.i.Players[0].transform.position = player0Spot.position;
            SingletonScript<PlayerManager>.i.Players[0].transform.rotation = player0Spot.rotation;

			if (Random.Range (0, 3) == 0)
			{
				int idleAnimation = Random.Range (0, 2) == 0 ? 102 : 103;
				SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(idleAnimation);
			}

            Transform player1Spot = defaultTeams ? arcadePlayerTransforms[2] : arcadePlayerTransforms[0];

            SingletonScript<PlayerManager>.i.Players[1].transform.position = player1Spot.position;
            SingletonScript<PlayerManager>.i.Players[1].transform.rotation = player1Spot.rotation;

			if (Random.Range (0, 3) == 0)
			{
				int idleAnimation = Random.Range (0, 2) == 0 ? 102 : 103;
				SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(idleAnimation);
			}
        }

        Team leftFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
        Team rightFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);

        // In these multiplayer types a client swaps the flag teams, so the server player's team
        // stays on the left on both machines.
        if(type == GameType.HotspotsMP || type == GameType.AroundTheWorldMP || type == GameType.ShootoutMP)
        {
            if(!MultiplayerManager.i.isServer)
            {
                leftFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);
                rightFlagTeam = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
            }
        }

        // Multiplying halves each channel: a team colour of (1, 0.2, 0, 1) becomes (0.5, 0.1, 0,
        // 0.5), and the back layer below scales that again to (0.25, 0.05, 0, 0.4).
        Color leftColor = leftFlagTeam.color * new Color(0.5f, 0.5f, 0.5f, 0.5f);

        leftBackgrounds[0].GetComponent<Renderer>().material.SetColor("_TintColor", leftColor);
        leftBackgrounds[1].GetComponent<Renderer>().material.SetColor("_TintColor", leftColor * new Color(0.5f, 0.5f, 0.5f, 0.8f));

        // The flags are gone at the lowest quality level (see Start).
        if (flagContainer != null)
            flags[0].material.mainTexture = leftFlagTeam.flagMat.mainTexture;

        Color rightColor = rightFlagTeam.color * new Color(0.5f, 0.5f, 0.5f, 0.5f);

        rightBackgrounds[0].GetComponent<Renderer>().material.SetColor("_TintColor", rightColor);
        rightBackgrounds[1].GetComponent<Renderer>().material.SetColor("_TintColor", rightColor * new Color(0.5f, 0.5f, 0.5f, 0.8f));

        if (flagContainer != null)
            flags[1].material.mainTexture = rightFlagTeam.flagMat.mainTexture;

        Utilityx.SetVisibility(transform, true);

        // The court is dimmed to dark grey for the intro; the fade after the wait, or Hide and the
        // event handlers, restore SurfaceColor.
        courtMat.color = new Color(0.3f, 0.3f, 0.3f, 1f);

        // The camera is pointed at cameraView, then PanCamera moves it to cameraView2 over 2.5
        // seconds with Hermite easing.
        SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
        SingletonScript<GameCamera>.i.FollowTransform = cameraView;
        SingletonScript<GameCamera>.i.smoothing = 1000f;
        SingletonScript<GameCamera>.i.SetState(GameCamera.State.Action, false);

        CameraUtilities.PanCamera(cameraView, cameraView2, 2.5f, false, Vector3InterpolationFunction.Hermite);

        // Arcade shows no name panel. Other modes show "VS UI" with the server's alias on the left
        // and the client's on the right, matching the flag order above.
        if (GameManager.i.GameType == GameType.Arcade)
        {

        }
        else
        {
            UIScreen screen = UIScreen.Show("VS UI");

            string leftName = MultiplayerManager.i.isServer ? MultiplayerManager.i.Alias() : MultiplayerManager.i.opponentName;
            string rightName = MultiplayerManager.i.isServer ? MultiplayerManager.i.opponentName : MultiplayerManager.i.Alias();

            screen.transform.Find("Left/Name").GetComponent<CCText>().Text = leftName;
            screen.transform.Find("Right/Name").GetComponent<CCText>().Text = rightName;
        }

        // Intro hold: the fades and the walk-out below start 3.5 seconds after Show.
        yield return new WaitForSeconds(3.5f);

        // The court fades back from the dimmed grey to SurfaceColor over 2 seconds, while the
        // background and VS graphic fade to transparent.
        FadeColor.FadeTransform(Court.current.surfaceRenderer.transform, 2f, new Color(0.3f, 0.3f, 0.3f, 1f), Court.current.SurfaceColor);
        FadeColor.FadeTransform(background, 2f, Color.black, new Color(0f, 0f, 0f, 0f));
        FadeColor.FadeTransform(vsTransform, 0.8f, Color.white, new Color(0f, 0f, 0f, 0f));

        // Runs until this object or its flags are destroyed, since the coroutine belongs to this screen.
        StartCoroutine(AnimateFlagsOut());

        // Set before NewGame; the non-arcade branches below may replace it with the active player
        // of the current mode.
        SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
        SingletonScript<GameCamera>.i.NewGame(firstGame);

        if (type == GameType.Arcade)
        {
            for (int i = 0; i < 4; i++)
            {
                Player standingPlayer = SingletonScript<PlayerManager>.i.Players[i];

                // Each arcade player walks, locked, to its centre-court point at 40 to 70 percent
                // of base speed, and playerAtPointCallback finishes the placement.
                Vector3 target = standingPlayer.GetCenterCourtPos();

                standingPlayer.playerAnimator.SetIdle(0);
                standingPlayer.SetControlState(PlayerAgent.MovementType.Locked);
                standingPlayer.SetTarget(null, target, playerAtPointCallback);
                standingPlayer.SetMovementSpeed(Random.Range(0.4f, 0.7f) * standingPlayer.BaseSpeed);
            }
        }
        else
        {
            bool defaultTeams = !MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer;

            Vector3 startPos = Court.current.Location("Title Character Transform").position;
            // Fallback second spot: 13 units right and 33 forward of the free-throw location.
            // Around The World replaces only startPos, Shootout replaces both, and Hotspots keeps
            // both.
            Vector3 altPos = Court.current.Location("Free Throw Transform").position + Vector3.right * 13f + Vector3.forward * 33f;

            if (GameManager.i.AroundTheWorldGame)
            {
                startPos = Court.current.Location("Around The World").Find("1").transform.position;
                SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<AroundTheWorldGameManager>.i.CurrentActivePlayer();
            }
            else if (GameManager.i.HotspotsGame)
            {
                SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<HotspotsGameManager>.i.CurrentActivePlayer();
            }
            else if (GameManager.i.ShootoutGame)
            {
                startPos = Court.current.Location("Shootout").Find("1").transform.position;
                altPos = Court.current.Location("Shootout").Find("2").transform.position;
                SingletonScript<GameCamera>.i.FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
            }

            // With default teams player 0 goes to startPos and player 1 to altPos; a multiplayer
            // client gets the reverse, as with the spots above.
            Vector3 player0Target = defaultTeams ? startPos : altPos;

            SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(0);
            SingletonScript<PlayerManager>.i.Players[0].SetControlState(PlayerAgent.MovementType.Locked);
            SingletonScript<PlayerManager>.i.Players[0].SetTarget(null, player0Target, playerAtPointCallback2);
            SingletonScript<PlayerManager>.i.Players[0].SetMovementSpeed(Random.Range(0.7f, 0.9f) * SingletonScript<PlayerManager>.i.Players[0].BaseSpeed);

            Vector3 player1Target = defaultTeams ? altPos : startPos;

            SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(0);
            SingletonScript<PlayerManager>.i.Players[1].SetControlState(PlayerAgent.MovementType.Locked);
            SingletonScript<PlayerManager>.i.Players[1].SetTarget(null, player1Target, playerAtPointCallback2);
            SingletonScript<PlayerManager>.i.Players[1].SetMovementSpeed(Random.Range(0.7f, 0.9f) * SingletonScript<PlayerManager>.i.Players[1].BaseSpeed);
        }

        // Total time before destruction is 3.5 + 2.5 = 6 seconds for Arcade and 3.5 + 3 = 6.5
        // seconds otherwise; Arcade also creates the ball here.
        if(GameManager.i.GameType == GameType.Arcade)
        {
            Ball ball = SingletonScript<BallManager>.i.CreateBall(Vector3.up);

            ball.PrepareForArcadeGame();

            yield return new WaitForSeconds(2.5f);

            Destroy(gameObject);
        }
        else
        {
            UIScreen.Hide("VS UI");
            yield return new WaitForSeconds(3f);

            Destroy(gameObject);
        }
    }

    void playerAtPointCallback(Player player)
    {
        // Players 1 and 3 get idle pose 2 and the others pose 0. The player is then restored to
        // speed 1 and set exactly on the centre-court position and rotation.
        if (player.PlayerNum == 1 || player.PlayerNum == 3)
        {
            player.playerAnimator.SetIdle(2);
        }
        else
        {
            player.playerAnimator.SetIdle(0);
        }

        player.SetMovementSpeed(1f);

        player.transform.position = player.GetCenterCourtPos();
        player.transform.rotation = player.GetCenterCourtRot();
    }

    void playerAtPointCallback2(Player player)
    {
        if (player.PlayerNum == 1 || player.PlayerNum == 3)
        {
            player.playerAnimator.SetIdle(2);
        }
        else
        {
            player.playerAnimator.SetIdle(0);
        }

		// On a client the player is turned to 180 degrees yaw before being freed and turned toward
		// its basket.
		if (!MultiplayerManager.i.isServer)
		{
			player.transform.rotation = Quaternion.Euler(0, 180, 0);
		}

        player.SetMovementSpeed(1f);

        // Unlike playerAtPointCallback, this hands control back by setting the movement type to
        // Free.
        player.SetControlState(PlayerAgent.MovementType.Free);

        player.FacePosition(player.TargetBasket.transform.position);
    }

    IEnumerator AnimateFlagsOut()
    {
        // Moves up 6 units per second, scaled by deltaTime, so a frame at 30 fps moves it 0.2
        // units.
        while (flagContainer != null)
        {
            flagContainer.transform.position += Vector3.up * 6f * Time.deltaTime;

            yield return null;
        }
    }

    /// <summary>
    /// Completes once the swipe from black finishes, since the helper yields on Swiper's coroutine
    /// last. Unlike the intro, it leaves the object in place for Hide to destroy.
    /// </summary>
    public Coroutine ShowEndGame()
    {
        return StartCoroutine(ShowEndGameHelper());
    }

    IEnumerator ShowEndGameHelper()
    {
        Utilityx.SetVisibility(transform, true);

        Camera.main.fieldOfView = 38;

        // Here the flags are removed outright rather than animated out.
        Destroy(flagContainer);

        Material courtMat = Court.current.surfaceRenderer.material;

        bool defaultTeams = !MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer;

        Transform player0Spot = defaultTeams ? arcadePlayerTransforms[0] : arcadePlayerTransforms[2];

        SingletonScript<PlayerManager>.i.Players[0].transform.position = player0Spot.position;
        SingletonScript<PlayerManager>.i.Players[0].transform.rotation = player0Spot.rotation;

        if (Random.Range(0, 3) == 0)
        {
            int idleAnimation = Random.Range(0, 2) == 0 ? 102 : 103;
            SingletonScript<PlayerManager>.i.Players[0].playerAnimator.SetIdle(idleAnimation);
        }

        Transform player1Spot = defaultTeams ? arcadePlayerTransforms[2] : arcadePlayerTransforms[0];

        SingletonScript<PlayerManager>.i.Players[1].transform.position = player1Spot.position;
        SingletonScript<PlayerManager>.i.Players[1].transform.rotation = player1Spot.rotation;

        if (Random.Range(0, 3) == 0)
        {
            int idleAnimation = Random.Range(0, 2) == 0 ? 102 : 103;
            SingletonScript<PlayerManager>.i.Players[1].playerAnimator.SetIdle(idleAnimation);
        }

        // The winner gets idle pose 300: the main player on a win, the opponent player on a loss.
        // Any other winType leaves both in their standing poses.
        if (MultiplayerManager.i.winType == WinType.Win)
        {
            SingletonScript<PlayerManager>.i.MainPlayer.playerAnimator.SetIdle(300);
        }
        else if (MultiplayerManager.i.winType == WinType.Loss)
        {
            MultiplayerManager.i.opponentPlayer.playerAnimator.SetIdle(300);
        }

        Utilityx.SetVisibility(transform, true);

        Utilityx.SetVisibility(vsTransform, false);

        courtMat.color = new Color(0.3f, 0.3f, 0.3f, 1f);

        SingletonScript<GameCamera>.i.SetState(GameCamera.State.FollowTransform, false);
        SingletonScript<GameCamera>.i.FollowTransform = straightOnCameraView;
        SingletonScript<GameCamera>.i.smoothing = 1000f;

        Fader.i.Hide();

        yield return Swiper.i.SwipeFromBlack();
    }

    public void Hide()
    {
        // Court.current may be gone (Unity's null check on a destroyed object), so the colour
        // reset is guarded; the object is destroyed either way.
        if (Court.current)
        {
            Court.current.surfaceRenderer.material.color = Court.current.SurfaceColor;
        }

        Destroy(gameObject);
    }

    void titleLaunchedEvent()
    {
        if (Court.current)
        {
            Court.current.surfaceRenderer.material.color = Court.current.SurfaceColor;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Same teardown as Hide, so a screen still up when a new game or the title starts does not
    /// leave the court dimmed.
    /// </summary>
    void newGameEvent(GameType gt)
    {
        if (Court.current)
        {
            Court.current.surfaceRenderer.material.color = Court.current.SurfaceColor;
        }

        Destroy(gameObject);
    }
}
