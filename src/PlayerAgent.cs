/*
 * Drives a Player over the navmesh toward a point or a ball, using a NavMeshAgent it adds and
 * configures on wake. SetTargetPos and SetTargetBall warp an idle agent to where the player
 * stands, let the agent drive position and rotation, and set a destination flattened to y = 0.
 * Update then calls MoveToTarget each frame, which halts the agent during one-shot animations,
 * tracks a moving ball, feeds the animator's Speed and detects arrival. Arrival and ClearTarget
 * stop the agent and take transform control back from it; only arrival runs the stored callback,
 * once.
 */
using UnityEngine;

public class PlayerAgent : MonoBehaviour
{
	public enum MovementType { Locked = 0, Free = 1 };
	public bool Locked { get { return movementType == MovementType.Locked; } }

	public MovementType movementType = MovementType.Free;
	private bool hasTarget = false;
	private float timeOnTarget = 0f;
	private Vector3 targetPos;
	private Ball targetBall;
	private Player player;
	private NavMeshAgent agent;
	private bool agentMoving, hasPath;
	private NavMeshPathStatus pathStatus;
	private System.Action<Player> arrivedAtTargetCallback;

	public float Speed {
		get { return agent.speed; }
		set { agent.speed = value; }
	}

	public bool HasTarget { get { return hasTarget; } }
	public float TimeOnTarget { get { return timeOnTarget; } }
	public Vector3 TargetPos { get { return targetPos; } }
	public Ball TargetBall { get { return targetBall; } }
	public NavMeshAgent NavMeshAgent { get { return agent; } }
	public bool Moving { get { return agentMoving; } }

	void Awake()
	{
		player = gameObject.GetComponent<Player>();
		agent = gameObject.AddComponent<NavMeshAgent>();
		agent.height = 7f;
		agent.radius = 1.25f;
		agent.stoppingDistance = 0.02f;
		agent.speed = player.BaseSpeed;
		agent.acceleration = 210f;
		agent.angularSpeed = 800f;
		agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		// ClearTarget zeroes speed and angularSpeed, so the agent stays still until a target is
		// set.
		ClearTarget();
	}

	void Update()
	{
		if(!hasTarget)
			return;

		// The target is kept; agentMoving is cleared so the next MoveToTarget resumes the agent.
		if(player.playerAnimator.PlayingOneShotAnimation()) {
			agentMoving = false;
			agent.Stop();
			return;
		}

		MoveToTarget();
	}

	public void MoveToTarget()
	{
		if(hasTarget) {
			if(!agentMoving) {
				agentMoving = true;
				agent.Resume();
			}

			hasPath = agent.hasPath;
			pathStatus = agent.pathStatus;

			if(targetBall) {
				targetPos = targetBall.transform.position;
				targetPos.y = 0f;
			}

			// A path is requested again only when the agent holds none, its last one completed and
			// none is pending, rather than every frame.
			if(!hasPath && pathStatus == NavMeshPathStatus.PathComplete && !agent.pathPending)
				agent.SetDestination(targetPos);

			Debug.DrawLine(new Vector3(transform.position.x, 0f, transform.position.z), 
				targetPos);

			player.DidMove = true;
			// Normalised by BaseSpeed, so velocity 6 with BaseSpeed 8 gives 0.75.
			player.animator.SetFloat("Speed", agent.velocity.magnitude / player.BaseSpeed);
			timeOnTarget += Time.deltaTime;

			// A ball target counts as reached once the player holds that ball; otherwise arrival
			// means a squared distance under 1, i.e. within 1 unit, measured from the player's
			// full position to the flat target.
			if(targetBall != null && player.HoldingBall == targetBall) {
				ArrivedAtTarget();
			} else if((targetPos - transform.position).sqrMagnitude < 1f) {
				ArrivedAtTarget();
			}
		}
	}

	public float AnimationSpeed()
	{
		return agent.velocity.magnitude / player.BaseSpeed;
	}

	public void SetTargetPos(Vector3 pos)
	{
		agent.speed = player.BaseSpeed;
		agent.angularSpeed = 800f;
		SetTargetPos(pos, null);
	}

	public void SetTargetPos(Vector3 pos, System.Action<Player> callback)
	{
		if(!agentMoving) {
			// An idle agent was not moving the transform, so it is warped to the player's current
			// spot before it takes control again.
			agent.Warp(transform.position);
			agent.updatePosition = true;
			agent.updateRotation = true;
		}

		agent.speed = player.BaseSpeed;
		agent.angularSpeed = 800f;
		hasTarget = true;
		targetPos = pos;
		targetPos.y = 0f;
		targetBall = null;
		timeOnTarget = 0f;
		// Replaces any earlier callback without calling it.
		arrivedAtTargetCallback = callback;
		agentMoving = true;
		agent.SetDestination(targetPos);
	}

	public void SetTargetBall(Ball b, System.Action<Player> callback)
	{
		if(!agentMoving) {
			agent.Warp(transform.position);
			agent.updatePosition = true;
			agent.updateRotation = true;
		}

		agent.speed = player.BaseSpeed;
		agent.angularSpeed = 800f;
		hasTarget = true;
		targetBall = b;
		timeOnTarget = 0f;
		arrivedAtTargetCallback = callback;
		agentMoving = true;
		targetPos = b.transform.position;
		targetPos.y = 0f;
		agent.SetDestination(targetPos);
	}

	private void ArrivedAtTarget()
	{
		agent.Stop();
		hasTarget = false;
		agentMoving = false;
		agent.updatePosition = false;
		agent.updateRotation = false;
		player.animator.SetFloat("Speed", 0f);
		if(arrivedAtTargetCallback != null) {
			arrivedAtTargetCallback(player);
			arrivedAtTargetCallback = null;
		}
	}

	public void ClearTarget()
	{
		agent.Stop();
		hasTarget = false;
		agentMoving = false;
		agent.updatePosition = false;
		agent.updateRotation = false;
		// Unlike arrival, clearing also zeroes speed and turn rate; the Set methods restore them
		// from BaseSpeed and 800.
		agent.speed = 0f;
		agent.angularSpeed = 0f;
	}
}
