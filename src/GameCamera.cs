/*
 * Drives the game camera through a set of states. Coroutines pan and zoom it for the title screen
 * and the start of a game. Court events switch it between following a player, a dunk, a shot ball
 * or a fixed transform. LateUpdate then eases the transform toward the pose each state computes.
 * The state field is shared: coroutines poll it after waits to see whether a pan was skipped or
 * replaced, and SetState also applies snapping and FOV changes. The main views come from the
 * court's load event, so player and ball following need a loaded court first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameCamera : SingletonScript<GameCamera> {
    /// <summary>
    /// LateUpdate moves the camera in the follow, replay and center-court states; Idle and Action
    /// leave the transform where pans or other code put it.
    /// </summary>
    public enum State { Idle, Action, FollowingPlayer, FollowingPlayerWhileDunking, FollowingBall, ZoomOnPlayer, PlayerCloseUp, FollowTransform, FreeThrow, ReplayCamera, CenterCourt };

    /// <summary>
    /// When true, jump shots and the game start use the main player's "shoulder view" child
    /// transform instead of the side-on follow pose, and dunks are not followed.
    /// </summary>
    public bool firstPersonView = false;
    public GameObject blurCamera = null;
    public Collider inputBlocker;
    public CameraAcceleratedTilt acceleratedTilt;

    public float defaultFOV = 28f;

    /// <summary>
    /// When set, the player-follow pose comes from the court's Main Alt view turned partly toward
    /// the player, and jump shots do not switch to ball following; NewGame clears it.
    /// </summary>
    public bool useAltView = true;
    /// <summary>
    /// Lerp rate per second for FollowTransform and ReplayCamera. It is 4 after a title pan and 100
    /// in first person, where 100 * deltaTime exceeds 1 at normal frame rates, so Lerp clamps and
    /// the camera snaps each frame.
    /// </summary>
    public float smoothing = 3f;

    Ball followingBall;
    public Ball FollowingBall { get { return followingBall; } set { followingBall = value; } }
    Player followingPlayer;
    public Player FollowingPlayer { get { return followingPlayer; } set { followingPlayer = value; } }
    Transform followTransform;
    public Transform FollowTransform { get { return followTransform; } set { followTransform = value; } }
    /// <summary>
    /// Static flag held true while NewGameHelper waits for the start pan to reach Idle, so other
    /// classes can read it without an instance.
    /// </summary>
    public static bool panning = false;

    /// <summary>
    /// Coroutines re-check this after each wait to detect that a skip or another call changed the
    /// mode under them.
    /// </summary>
    State state;
    Camera mainCamera;

    CameraShake shake;
    CameraSway sway;

    /// <summary>
    /// Filled by loadedCourtEvent; both pose helpers return without writing their outputs while the
    /// main view is null.
    /// </summary>
    Transform mainViewTransform = null;
    Transform mainViewAltTransform = null;
    public bool panningForNewGame;
    public float FieldOfView { get { return mainCamera.fieldOfView; } }

    /// <summary>
    /// Position offsets from the player's hips, sampled by dunk animation time over keys 0 to 1: at
    /// 0.5 the offset is (0, -3.5, -35), and at 1 it is (-3, 5, -48).
    /// </summary>
    AnimationCurve xDunkCurvePos = new AnimationCurve(new Keyframe(0f, 0f),  new Keyframe(0.5f, 0f), new Keyframe(1f, -3f));
    AnimationCurve yDunkCurvePos = new AnimationCurve(new Keyframe(0f, 8f), new Keyframe(0.5f, -3.5f), new Keyframe(1f, 5f));
    AnimationCurve zDunkCurvePos = new AnimationCurve(new Keyframe(0f, -38f), new Keyframe(0.5f, -35f), new Keyframe(1f, -48f));

    /// <summary>
    /// Euler angles for the dunk camera; only pitch changes, rising from 0 to 18 degrees over the
    /// second half of the curve.
    /// </summary>
    AnimationCurve xDunkCurveRot = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 18f));
    AnimationCurve yDunkCurveRot = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 0f));
    AnimationCurve zDunkCurveRot = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));

    /// <summary>
    /// Sideways offset kept between frames and eased toward its target, so a change of side or team
    /// drifts the camera instead of jumping it; ball following reuses the last value.
    /// </summary>
    float xOffset = 0f;

    /// <summary>
    /// Aim point for the replay camera, eased each frame toward a spot 2 units below the ball.
    /// </summary>
    Vector3 lookAt = Vector3.zero;
    public CameraSway CameraSway { get { return sway; } }

    /// <summary>
    /// Handlers are attached only while enabled; OnDisable removes the same set so a disabled
    /// camera ignores court events.
    /// </summary>
    void OnEnable() {
        CourtManager.shootEvent += shootEvent;
        CourtManager.scoreEvent += scoreEvent;
        CourtManager.missEvent += missEvent;
        CourtManager.blockEvent += blockEvent;
        Court.loadedCourtEvent += loadedCourtEvent;
    }

    void OnDisable() {
        CourtManager.shootEvent -= shootEvent;
        CourtManager.scoreEvent -= scoreEvent;
        CourtManager.missEvent -= missEvent;
        CourtManager.blockEvent -= blockEvent;
        Court.loadedCourtEvent -= loadedCourtEvent;
    }

    /// <summary>
    /// Shake, sway and camera all come from Camera.main, so that object must carry CameraShake and
    /// CameraSway; sway starts at once and the blur camera starts hidden.
    /// </summary>
    void Awake() {
        shake = Camera.main.GetComponent<CameraShake>();
        sway = Camera.main.GetComponent<CameraSway>();
        mainCamera = Camera.main;
        sway.Begin();
        blurCamera.SetActive(false);
    }

	/// <summary>
	/// Starts the delayed title pan alongside a watcher that lets input end it. Both are started by
	/// name so StopCoroutine by name can cancel the pan.
	/// </summary>
	public void PanForTitle() {
        StartCoroutine("PanForTitleHelper");
        StartCoroutine("PanForTitleSkipHelper");
	}

	IEnumerator PanForTitleHelper() {
		Transform endTransform = Court.current.CameraView("Title View");

        // Action marks the pan as pending; the skip helper keeps polling for as long as it holds.
        state = State.Action;

        yield return new WaitForSeconds(4f);
        // If anything changed the state during the 4 second wait, the pan is abandoned.
        if (state != State.Action) {
            yield break;
        }

        // Holds the pan back until the reward screen is hidden.
        while(SingletonScript<RewardScreen>.i.Visible) {
            yield return null;
        }

        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, SingletonScript<TitleManager>.i.titleFOV, 3f);
        // Zoom and pan both run over 3 seconds, ending at the title FOV and the court's Title
        // View.
        CameraUtilities.PanCamera(transform, endTransform, 3f, false, Vector3InterpolationFunction.Hermite);

		yield return new WaitForSeconds(3f);
        
		// Returning to Idle releases the skip helper, which then snaps the camera to the end pose.
		state = State.Idle;
	}

	IEnumerator PanForTitleSkipHelper() {
        Transform endTransform = Court.current.CameraView("Title View");

        // Polls while the pan is pending or running; input only counts as a skip when the reward
        // screen is not showing.
        while (state == State.Action) {
            if (Inputx.InputDown() || Input.anyKeyDown) {
                if (!SingletonScript<RewardScreen>.i.Visible) {
                    CameraUtilities.panning = false;
                    CameraUtilities.zooming = false;
                    state = State.Idle;
                    mainCamera.fieldOfView = SingletonScript<TitleManager>.i.titleFOV;
                }
            }

            yield return null;
        }

        // Reached on either a skip or a normal finish; stopping the pan helper keeps it from
        // starting a pan later if it is still waiting.
        StopCoroutine("PanForTitleHelper");

        //if there was a pan, ensure the camera is snapped to the end transform
        transform.position = endTransform.position;
        transform.rotation = endTransform.rotation;

        state = State.Idle;
        smoothing = 4f;
        mainCamera.fieldOfView = SingletonScript<TitleManager>.i.titleFOV;
    }

	//Called at the start of a game
	public void NewGame(bool firstGame) {
        useAltView = false;

        // Tutorial games leave the camera untouched: no pan, no FOV change and no follow setup.
        if (SingletonScript<GameManager>.i.TutorialGame) {
            return;
        }
        else if (firstGame && SingletonScript<GameManager>.i.SingleplayerGame) {
            // Only the first single-player game pans. Other games jump straight to the mode FOV
            // and Idle, so NewGameHelper passes its wait loop at once.
            StartCoroutine(PanForNewGameHelper());
        }
        else {
            SetFOV(FOVForMode());
            SetState(State.Idle);
        }

        // Waits for the camera to reach Idle, then chooses what to follow.
        StartCoroutine(NewGameHelper());
    }

    IEnumerator PanForNewGameHelper() {
        state = State.Action;

        float panTargetFOV = FOVForMode();
        float panLength = 3f;
        // The camera's own transform is the start, so the pan begins from wherever the camera
        // currently is.
        Transform panStartTransform = transform;
        Transform panTargetTransform;

        if (!firstPersonView) {
            // PanCamera takes a Transform, so a new empty object holds the target pose. Its
            // default pose (origin, identity) remains the target if FollowingPlayerPosAndRot
            // returns early.
            GameObject poseObject = new GameObject();
            Vector3 pos = poseObject.transform.position;
            Quaternion rot = poseObject.transform.rotation;
            FollowingPlayerPosAndRot(SingletonScript<PlayerManager>.i.MainPlayer, ref pos, ref rot);
            if (SingletonScript<GameManager>.i.ArcadeGame) {
                // Arcade games center the pan target at x = 0, matching the CenterCourt state.
                pos.x = 0f;
            }
            poseObject.transform.position = pos;
            poseObject.transform.rotation = rot;
            panTargetTransform = poseObject.transform;
        }
        else {
            panTargetTransform = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "shoulder view");
            // First person pans quickly into the shoulder view; the arcade and tutorial lengths
            // below override any earlier value.
            panLength = 0.75f;
        }

        if (SingletonScript<GameManager>.i.ArcadeGame) {
            panLength = 3f;
        }
        else if (SingletonScript<GameManager>.i.TutorialGame) {
            panLength = 5f;
        }

        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, panTargetFOV, panLength);
        CameraUtilities.PanCamera(panStartTransform, panTargetTransform, panLength, true);

        // The extra 0.05 seconds lets the pan finish first. Idle is set only if no skip or other
        // state change happened meanwhile.
        yield return new WaitForSeconds(panLength + 0.05f);

        if (state == State.Action) {
            state = State.Idle;
        }
    }

    IEnumerator NewGameHelper() {
        // Both flags stay true until the start pan reaches Idle.
        panningForNewGame = true;
        panning = true;

        while (state != State.Idle) {
            // Only non-arcade single-player games let input skip the start pan.
            if (SingletonScript<GameManager>.i.SingleplayerGame && !SingletonScript<GameManager>.i.ArcadeGame) {
                if (Inputx.InputDown() || Input.anyKeyDown) {
                    CameraUtilities.panning = false;
                    CameraUtilities.zooming = false;
                    // Passing immediate makes SetState set the mode FOV directly instead of
                    // starting a zoom.
                    SetState(State.Idle, true);
                    mainCamera.fieldOfView = FOVForMode();
                }
            }

            yield return null;
        }

        panningForNewGame = false;
        panning = false;

        // First person locks to the shoulder view with smoothing 100, which amounts to a per-frame
        // snap.
        if (firstPersonView) {
            SetState(State.FollowTransform);
            FollowTransform = Utilityx.FindTransform(SingletonScript<PlayerManager>.i.MainPlayer.transform, "shoulder view");
            smoothing = 100f;
        }
        else {
            // Arcade games stay Idle wherever the pan left the camera.
            if (SingletonScript<GameManager>.i.ArcadeGame) {
                yield break;
            }
            else if (SingletonScript<GameManager>.i.AroundTheWorldGame) {
                // Around-the-world and hotspots follow their manager's current active player;
                // shootout and all other modes follow the main player. Each snaps immediately.
                FollowingPlayer = SingletonScript<AroundTheWorldGameManager>.i.CurrentActivePlayer();
                SetState(State.FollowingPlayer, true);
            }
            else if (SingletonScript<GameManager>.i.ShootoutGame) {
                FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
                SetState(State.FollowingPlayer, true);
            }
            else if (SingletonScript<GameManager>.i.HotspotsGame) {
                FollowingPlayer = SingletonScript<HotspotsGameManager>.i.CurrentActivePlayer();
                SetState(State.FollowingPlayer, true);
            }
            else {
                FollowingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
                SetState(State.FollowingPlayer, true);
            }
        }
    }

    public void EndGame() {
        StartCoroutine(EndGamePanHelper());
    }

    IEnumerator EndGamePanHelper() {
        SetState(State.Action);

        // Zooms to 36 over 1.5 seconds; while in Action, LateUpdate does not move the camera.
        CameraUtilities.ZoomCamera(mainCamera.fieldOfView, 36f, 1.5f);
        
        yield return new WaitForSeconds(1.6f);
    }

    /// <summary>
    /// Applies setup on entering a state. Replay snaps to the Replay View aimed 2 units below the
    /// main ball. FollowingPlayer with immediate snaps to the follow pose. FollowingPlayer and Idle
    /// bring the FOV to the mode value, using a 0.6 second zoom unless immediate or already equal.
    /// </summary>
    public void SetState(State camState, bool immediate = false) {
        state = camState;

        if (state == State.ReplayCamera) {
            transform.position = Court.current.CameraView("Replay View").position;
            transform.rotation = Court.current.CameraView("Replay View").rotation;
            lookAt = SingletonScript<BallManager>.i.MainBall.transform.position + Vector3.up * -2f;
            transform.LookAt(lookAt);
        }

        if (state == State.FollowingPlayer && immediate) {
            Vector3 endPos = transform.position;
            Quaternion endRot = transform.rotation;
            if (followingPlayer != null) {
                FollowingPlayerPosAndRot(followingPlayer, ref endPos, ref endRot);
            }

            transform.position = endPos;
            transform.rotation = endRot;
        }

        if (state == State.FollowingPlayer || state == State.Idle) {
            if (mainCamera.fieldOfView != FOVForMode() && !immediate) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.6f);
            }
            else {
                mainCamera.fieldOfView = FOVForMode();
            }
        }

        if (state == State.FollowingPlayerWhileDunking) {
            lookAt = transform.position + transform.rotation * Vector3.forward;
        }

        if (state == State.FollowingPlayer || state == State.FollowingPlayerWhileDunking) {
            // Cancels a queued follow, so a delayed switch after a score or miss cannot override
            // this newer target.
            StopCoroutine("FollowPlayerAfterSeconds");
        }
    }

    public State GetState() {
        return state;
    }

    /// <summary>
    /// Each follow state eases toward its target with Lerp or Slerp at a fixed rate times
    /// deltaTime. For example, 7.5 * 0.0167 is about 0.125, so at 60 fps the camera closes about
    /// 12.5% of the gap each frame.
    /// </summary>
    void LateUpdate() {
        if (state == State.FollowingPlayer) {
            //follow current active player
            Vector3 endPos = transform.position;
            Quaternion endRot = transform.rotation;
            // With no player the targets stay at the current pose, so the camera holds still.
            if (followingPlayer != null) {
                FollowingPlayerPosAndRot(followingPlayer, ref endPos, ref endRot);
            }
            
            transform.position = Vector3.Lerp(transform.position, endPos, 7.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, endRot, 5f * Time.deltaTime);
        }
        else if (state == State.FollowingPlayerWhileDunking) {
            Vector3 endPos = transform.position;
            Quaternion endRot = transform.rotation;
            if (followingBall != null) {
                // A dunk follow without a ball falls back to normal player following from the next
                // frame.
                FollowingPlayerWhileDunkingPosAndRot(followingPlayer, followingBall, ref endPos, ref endRot);
            } else {
                Debug.Log("following ball is null");
                SetState(State.FollowingPlayer);
                return;
            }

            transform.position = Vector3.Lerp(transform.position, endPos, 5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, endRot, 2f * Time.deltaTime);
        }
        else if (state == State.FollowingBall) {
            Vector3 endPos = transform.position;
            Quaternion endRot = transform.rotation;
            if (followingBall != null) {
                FollowingBallPosAndRot(followingBall, ref endPos, ref endRot);
            }

            // The lower 1.5 rate makes the ball follow trail more than the player follow does.
            transform.position = Vector3.Lerp(transform.position, endPos, 1.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, endRot, 2f * Time.deltaTime);
        }
        //custom transform
        else if (state == State.FollowTransform) {
            // A missing target drops the camera to Idle instead of throwing each frame.
            if (followTransform == null) {
                Debug.Log("follow transform is null");
                state = State.Idle;
                return;
            }

            transform.position = Vector3.Lerp(transform.position, followTransform.position, Time.deltaTime * smoothing);

            // Setting forward builds the rotation with world up, so any roll on the target is not
            // copied.
            transform.forward = Vector3.Lerp(transform.forward, followTransform.forward, Time.deltaTime * smoothing);
        }
        else if(state == State.ReplayCamera) {
            // The ball is looked up by tag every frame, and the aim eases toward 2 units below it.
            GameObject ballObject = GameObject.FindWithTag("Ball");
            lookAt = Vector3.Lerp(lookAt, ballObject.transform.position + Vector3.up * -2f, smoothing * Time.deltaTime);
            transform.LookAt(lookAt);
        }
        else if (state == State.CenterCourt) {
            Vector3 endPos = transform.position;
            Quaternion endRot = transform.rotation;
            if (followingPlayer != null) {
                FollowingPlayerPosAndRot(followingPlayer, ref endPos, ref endRot);
            }

            // Same as FollowingPlayer but pinned to x = 0, the middle of the court.
            endPos.x = 0f;
            transform.position = Vector3.Lerp(transform.position, endPos, 7.5f * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, endRot, 5f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Side-on follow pose: z fixed at -50, height from the main view, and x tracking the player
    /// plus the eased offset, clamped to 39% of court width either side. Pitch runs from 16 degrees
    /// at z -25 down to 8 at z 25. Outputs stay untouched if the main view is missing; a null
    /// player also sets Idle.
    /// </summary>
    void FollowingPlayerPosAndRot(Player p, ref Vector3 outPos, ref Quaternion outRot) {
        Court court = Court.current;

        if (p == null) { Debug.Log("Camera Error: p is null"); SetState(State.Idle); return; }

        if (mainViewTransform == null || mainViewTransform == null) { Debug.Log("main view is null!"); return; }

        float zPercent = Mathf.InverseLerp(-25f, 25f, p.transform.position.z);

        float endZ = -50f;
        float endYaw = 0;

        Vector3 endPos = new Vector3(p.transform.position.x, mainViewTransform.position.y, endZ);
        // Maps player x across plus or minus 10% of court width onto -5..5. With width 30, a
        // player at x 1.5 sits at 0.75 of that range, giving 2.5. Players on the active team
        // always get 5.
        float xOffsetEnd = Mathf.Lerp(-5f, 5f, Mathf.InverseLerp(court.width * -0.1f, court.width * 0.1f, p.transform.position.x));
        if (SingletonScript<CourtManager>.i.ActiveTeam == p.TeamNum) {
            xOffsetEnd = 5f;
        }

        // Moves deltaTime of the way each call and writes shared state, so SetState and the
        // new-game pan also advance the offset when they call this.
        xOffset = Mathf.Lerp(xOffset, xOffsetEnd, 1f * Time.deltaTime);

        // For example, with width 30 the camera x is held within plus or minus 11.7.
        endPos.x = Mathf.Clamp(endPos.x + xOffset, -court.width * 0.5f * 0.78f, court.width * 0.5f * 0.78f);

        Quaternion endAngle = Quaternion.Euler(Mathf.Lerp(16f, 8f, zPercent), endYaw, 0f);

        // The alt view replaces the whole pose: the fixed alt position, with the alt rotation
        // turned 18% toward the player.
        if (useAltView) {
            endPos = mainViewAltTransform.position;
            endAngle = mainViewAltTransform.rotation;
            endAngle = Quaternion.Slerp(mainViewAltTransform.rotation, Quaternion.LookRotation(p.transform.position - endPos), 0.18f);
        }

        outPos = endPos;
        outRot = endAngle;
    }

    /// <summary>
    /// Tracks a shot ball from the main view's height: same side-on pose as following a player, but
    /// lined up with the ball and turned 18% toward it.
    /// </summary>
    void FollowingBallPosAndRot(Ball b, ref Vector3 outPos, ref Quaternion outRot) {
        Court court = Court.current;
        if (mainViewTransform == null) { Debug.Log("main view is null!"); return; }

        Vector3 endPos = new Vector3(b.transform.position.x, mainViewTransform.position.y, -50f);
        // Reuses the player follow's current xOffset without easing it further.
        endPos.x = Mathf.Clamp(endPos.x + xOffset, -court.width * 0.5f * 0.78f, court.width * 0.5f * 0.78f);

        outPos = endPos;
        outRot = Quaternion.Slerp(mainViewTransform.rotation, Quaternion.LookRotation(b.transform.position - endPos), 0.18f);
    }

    /// <summary>
    /// Hips position plus the position curves at the player's dunk animation time, with rotation
    /// from the rotation curves; the current camera pose plays no part.
    /// </summary>
    void FollowingPlayerWhileDunkingPosAndRot(Player p, Ball b, ref Vector3 outPos, ref Quaternion outRot) {
        float elapsedTime = p.DunkAnimationTime();

        outPos = p.HipsPosition() + Vector3.right * xDunkCurvePos.Evaluate(elapsedTime) + Vector3.up * yDunkCurvePos.Evaluate(elapsedTime) + Vector3.forward * zDunkCurvePos.Evaluate(elapsedTime);
        outRot = Quaternion.Euler(xDunkCurveRot.Evaluate(elapsedTime), yDunkCurveRot.Evaluate(elapsedTime), zDunkCurveRot.Evaluate(elapsedTime));
    }

    public void Shake(float amount) {
        shake.Add(amount);
    }

    public void SetFOV(float fov) {
        mainCamera.fieldOfView = fov;
    }

    /// <summary>
    /// Caches the court's Main and Main Alt views; until this runs, player and ball following
    /// return early.
    /// </summary>
    void loadedCourtEvent(string courtName) {
        mainViewTransform = Court.current.CameraView("Main");
        mainViewAltTransform = Court.current.CameraView("Main Alt");
    }

    /// <summary>
    /// Jump shots use the shoulder view at 46 FOV for the first-person main player; third
    /// person follows the ball unless the alt view is on. Dunks are followed only in third person.
    /// </summary>
    void shootEvent(Player player, Ball ball, ShotType shotType) {
        if (player == null) { return; }

        if (shotType == ShotType.Jump) {
            if (SingletonScript<PlayerManager>.i.MainPlayer == player && firstPersonView) {
                SetFOV(46f);
                FollowTransform = Utilityx.FindTransform(player.transform, "shoulder view");
                SetState(State.FollowTransform);
            }
            else if (!firstPersonView && !useAltView) {
                FollowingBall = ball;
                SetState(State.FollowingBall);
            }
        }
        else if (shotType == ShotType.Dunk) {
            if (!firstPersonView) {
                FollowingPlayer = player;
                followingBall = player.HoldingBall;
                SetState(State.FollowingPlayerWhileDunking);
            }
        }
    }

    /// <summary>
    /// In third person during play, zooms back out if the FOV has tightened below 30, then queues a
    /// return to the main player after 0.8 to 0.9 seconds. It is started by name so SetState can
    /// cancel it.
    /// </summary>
    void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
        if (player == null) { return; }

        if (!firstPersonView && SingletonScript<CourtManager>.i.GameOn) {
            if (mainCamera.fieldOfView < 30f) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.8f);
            }
            StartCoroutine("FollowPlayerAfterSeconds", 0.8f + UnityEngine.Random.Range(0f, 0.1f));
        }
    }

    /// <summary>
    /// Same as scoreEvent, but with a shorter delay of 0.32 to 0.42 seconds.
    /// </summary>
    void missEvent(Player player, Ball ball, int points, ShotType shotType) {
        if (player == null) { return; }

        if (!firstPersonView && SingletonScript<CourtManager>.i.GameOn) {
            if (mainCamera.fieldOfView < 30f) {
                CameraUtilities.ZoomCamera(mainCamera.fieldOfView, FOVForMode(), 0.8f);
            }
            StartCoroutine("FollowPlayerAfterSeconds", 0.32f + UnityEngine.Random.Range(0f, 0.1f));
        }
    }

    void blockEvent(Player player, Ball ball) {
        // A block during a dunk keeps the dunk camera; otherwise the camera eases back to the main
        // player rather than snapping.
        if (state == State.FollowingPlayerWhileDunking) { return; }

        followingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
        SetState(State.FollowingPlayer);
    }

    IEnumerator FollowPlayerAfterSeconds(float seconds) {
        // Idle freezes the camera during the wait; entering any follow state in the meantime
        // cancels this coroutine.
        SetState(State.Idle);
        yield return new WaitForSeconds(seconds);
        followingPlayer = SingletonScript<PlayerManager>.i.MainPlayer;
        SetState(State.FollowingPlayer);
    }

    /// <summary>
    /// Returns defaultFOV for every mode: 28 unless the serialized field is changed.
    /// </summary>
    public float FOVForMode() {
        return defaultFOV;
    }
}
