/*
 * Keeps a pool of ball instances, grouped by prefab id, that are activated and deactivated rather
 * than created and destroyed. Awake indexes prefabs by id, Start makes scene-persistent parents
 * and pools the selected ball, CreateBall activates a free ball and DespawnBall returns it. Every
 * despawn, including initial pooling, raises onDespawnBall and broadcasts OnDespawned before
 * deactivating, and every spawn broadcasts OnSpawned after activating.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BallManager : SingletonScript<BallManager> {

    public Ball[] ballPrefabs;
    
    public Dictionary<int, Ball> BallPrefabDict { get { return ballPrefabDict; } }

    private Dictionary<int, Ball> ballPrefabDict;

    // List of pooled balls
    private List<Ball> balls;
    
    // Number of pooled balls to instantiate at once
    public int poolSize = 30;

    public Transform trailParentTransform;

    private int currentBallID;

    public AudioClip[] bounceClips;
    public AudioClip[] dribbleClips;
    public AudioClip[] backboardClips;
    public AudioClip[] rimClips;
    public AudioClip[] netScoreClips;
    public AudioClip[] backboardScoreClips;
    public AudioClip changeHandsClip;

    /// <summary>
    /// Index 0 is the first pooled ball whether or not it is active; null only when the pool is
    /// empty.
    /// </summary>
    public Ball MainBall { get { return balls.Count > 0 ? balls[0] : null; } }
    public List<Ball> Balls { get { return balls; } }
    /// <summary>
    /// Reads the shared material from the prefab, not a pooled instance, for the first id passed to
    /// the last BuildPool.
    /// </summary>
    public Material CurrentBallMat { get { return ballPrefabDict[currentBallID].mainRenderer.sharedMaterial; } }

    // Two parents for pool balls and trails
    private GameObject ballPool;
    private GameObject ballTrails;

    public static event Action<Ball> onDespawnBall;

    void Awake() {
        balls = new List<Ball>();
        ballPrefabDict = new Dictionary<int, Ball>();
        foreach (Ball b in ballPrefabs) {
            // A later prefab with an id already seen replaces the earlier entry.
            ballPrefabDict[b.id] = b;

        }
    }

    void Start() {
        ballPool = new GameObject("Ball Pool");
        DontDestroyOnLoad(ballPool);

        ballTrails = new GameObject("Ball Trails");
        DontDestroyOnLoad(ballTrails);
        trailParentTransform = ballTrails.transform;

        List<int> initialBallIds = new List<int>();
        initialBallIds.Add(CharacterManager.i.SelectedBallID);
        BuildPool(initialBallIds);
    }

    public Ball InstantiateBall(int id) {
        return Instantiate(ballPrefabDict[id]);
    }

    // Initialize the whole pool of balls and deactivate them
    public void BuildPool(List<int> ballIDsList) {

        // The list must not be empty and each id must exist in ballPrefabDict; Start must already
        // have created ballPool.
        currentBallID = ballIDsList[0];
        for (int i = 0; i < ballIDsList.Count; i++) {
            Ball ball = ballPrefabDict[ballIDsList[i]];
			// Each id gets poolSize copies: two ids with the default 30 add 60 balls, appended to
			// any already pooled.
			for (int j = 0; j < poolSize; j++ ) {
				Ball newBall = Instantiate(ball);
				newBall.transform.parent = ballPool.transform;
                // New balls get the same despawn notifications as a returned ball, so listeners
                // start from the despawned state.
                if (onDespawnBall != null)
                    onDespawnBall(newBall);
                newBall.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
				newBall.gameObject.SetActive(false);
				balls.Add (newBall);
			}
        }
    }

    public void ClearPool() {
        // Balls are destroyed but the pool parent is kept, so BuildPool can refill it.
        if (ballPool) {
            foreach (Ball b in balls) {
                if (b != null)
                    Destroy(b.gameObject);
            }
            balls.Clear();
        }
    }

    // Deactivate all balls - for when we quit dunk mode, but we still want all
    // the balls in the pool
    public void DespawnBalls() {
        foreach (Ball b in balls) {
            if (b.gameObject.activeSelf) {
                if (onDespawnBall != null)
                    onDespawnBall(b);
                b.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
                b.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Linear search for the first inactive ball with this id; returns null when every such ball is
    /// active or none was pooled.
    /// </summary>
    private Ball SpawnBall(int ballID) {
        Ball spawned = null;
        foreach (Ball ball in balls) {
            if (!ball.gameObject.activeSelf && ball.id == ballID) {
                spawned = ball;
                break;
            }
        }
        if (spawned == null) {
            Debug.Log("Couldn't find ball to spawn!");
            return null;
        }
        spawned.gameObject.SetActive(true);
        spawned.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        return spawned;
    }

    // Spawn at given position. Find an inactive ball in the pool
    public Ball CreateBall(Vector3 position) {
        return CreateBall(position, CharacterManager.i.SelectedBallID);
    }

    /// <summary>
    /// Expects a free pooled ball of this id; a null from SpawnBall makes the position assignment
    /// throw.
    /// </summary>
    public Ball CreateBall(Vector3 position, int ballID) {
        Ball ball = SpawnBall(ballID);
        ball.transform.position = position;
        ball.transform.rotation = Quaternion.identity;
        return ball;
    }

    public void DespawnBall(Ball b) {
        // Null, already inactive or non-pooled balls are ignored, so repeated despawns raise
        // events only once.
        if (b == null || !b.gameObject.activeSelf) return;
        if (balls.Contains(b)) {
            if (onDespawnBall != null)
                onDespawnBall(b);
            b.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            b.gameObject.SetActive(false);
        }
    }

    public Ball FirstBallForTeam(int teamNum) {
        foreach (Ball ball in balls) {
            // Checks ownership only, not whether the ball is active, and returns the first match
            // in pool order.
            if (ball.Owner != null && ball.Owner.TeamNum == teamNum) {
                return ball;
            }
        }
        return null;
    }

    public Ball ShootingBall() {
        foreach (Ball ball in balls) {
            if (ball.gameObject.activeSelf && ball.state == Ball.State.Shooting) {
                return ball;
            }
        }
        return null;
    }

    public void IgnoreBasketCollisions(Ball ball, Basket basket, bool ignore) {

        if (ball == null || basket == null) return;

        // Nothing changes for an inactive ball or one whose trigger collider is off.
        if (!ball.gameObject.activeSelf || !ball.TriggerCollider.enabled) return;

        else if(basket != null && ball != null)
        {
            bool TriggerEnabled = ball.TriggerCollider.enabled;
            bool ColliderEnabled = ball.MainCollider.enabled;

            // Each rim collider is paired with each enabled ball collider; ignore true stops
            // physics contact between the pair, false restores it.
            foreach (Collider rimCollider in basket.rimColliders)
            {
                if (TriggerEnabled)
                {
                    Physics.IgnoreCollision(rimCollider, ball.TriggerCollider, ignore);
                }
                if (ColliderEnabled)
                {
                    Physics.IgnoreCollision(rimCollider, ball.MainCollider, ignore);
                }
            }
        }
    }
}
