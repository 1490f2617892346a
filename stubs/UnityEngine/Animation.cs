// Stand-in for the engine's (UnityEngine) Animator, NavMeshAgent, joints and cloth: they keep their state so the
// code can read it back; an Animator's state time advances with time and a NavMeshAgent walks straight to its
// destination at its speed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18 }

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		public int nameHash { get { return hash; } }
		public float normalizedTime { get { return time; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();
		public float speed = 1;
		public float playbackTime;
		public float recorderStartTime = -1, recorderStopTime = -1;
		bool playingBack;

		public static int StringToHash(string name) {
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		/// <summary>
		/// Reports at least five layers whatever the controller has, unlike Unity, which gives the
		/// controller's layer count.
		/// </summary>
		public int layerCount { get { return Math.Max(5, layerWeights.Count == 0 ? 0 : layerWeights.Keys.Max() + 1); } }
		public void SetBool(string name, bool v) { parameters[name] = v; }
		public void SetFloat(string name, float v) { parameters[name] = v; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetLayerWeight(int layer, float w) { layerWeights[layer] = w; }
		public float GetLayerWeight(int layer) { float w; return layerWeights.TryGetValue(layer, out w) ? w : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { AnimatorStateInfo s; states.TryGetValue(layer, out s); return s; }
		/// <summary>
		/// No transitions happen here: the next state is always empty, and IsInTransition is always
		/// false.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layer) { return false; }
		/// <summary>
		/// Switches state at once and ignores duration; a layer below zero is treated as the base
		/// layer.
		/// </summary>
		public void CrossFade(string state, float duration, int layer, float normalizedTime) {
			states[Math.Max(layer, 0)] = new AnimatorStateInfo { hash = StringToHash(state), time = normalizedTime };
		}
		public void ForceStateNormalizedTime(float t) { AnimatorStateInfo s = GetCurrentAnimatorStateInfo(0); s.time = t; states[0] = s; }

		/// <summary>
		/// Look-at and IK calls are ignored.
		/// </summary>
		public void SetLookAtPosition(Vector3 p) { }
		public void SetLookAtWeight(float w) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float w) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float w) { }

		// A bone is the child object named after it, or the animator's own transform.
		public Transform GetBoneTransform(HumanBodyBones bone) {
			Transform t;
			if (!bones.TryGetValue(bone, out t) || t == null) {
				// Falls back to the animator's own transform when no child has the bone's name,
				// where Unity returns null.
				t = transform.GetComponentsInChildren<Transform>(true).FirstOrDefault(c => c.name == bone.ToString()) ?? transform;
				bones[bone] = t;
			}
			return t;
		}

		public void StartPlayback() { playingBack = true; }
		public void StopPlayback() { playingBack = false; }

		internal void Tick(float dt) {
			if (playingBack) return;
			// The base layer always plays a state, its default one until another is played.
			if (!states.ContainsKey(0)) states[0] = new AnimatorStateInfo();
			foreach (int layer in states.Keys.ToArray()) {
				AnimatorStateInfo s = states[layer];
				s.time += dt * speed;
				states[layer] = s;
			}
		}
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8, angularSpeed = 120, stoppingDistance, radius = 0.5f, height = 2;
		public bool updatePosition = true, updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		Vector3? destination;
		bool stopped;
		public Vector3 velocity { get; private set; }
		public bool hasPath { get { return destination.HasValue; } }
		public bool pathPending { get { return false; } }
		/// <summary>
		/// There is no path search: pathPending is always false, pathStatus is always PathComplete,
		/// and Tick moves in a straight line, ignoring the mesh, obstacles and acceleration.
		/// </summary>
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 nextPosition;
		/// <summary>
		/// The target's height is replaced by the agent's current height, and the call always
		/// returns true.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = new Vector3(target.x, transform.position.y, target.z); return true; }
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() { stopped = false; }
		// A warped agent is placed on the mesh anew, moving again.
		public bool Warp(Vector3 p) { transform.position = p; nextPosition = p; destination = null; velocity = Vector3.zero; stopped = false; return true; }

		internal void Tick(float dt) {
			if (!destination.HasValue || stopped || dt <= 0) { velocity = Vector3.zero; return; }
			Vector3 from = updatePosition ? transform.position : nextPosition;
			Vector3 to = destination.Value, next = Vector3.MoveTowards(from, to, speed * dt);
			velocity = (next - from) / dt;
			nextPosition = next;
			if (updatePosition) transform.position = next;
			if (updateRotation && velocity.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(velocity), angularSpeed * dt);
			if ((to - next).magnitude <= Math.Max(stoppingDistance, 1e-3f)) destination = null;
		}
	}

	internal static class AnimatorTicker
	{
		internal static void Tick() {
			float dt = Time.deltaTime;
			foreach (Object o in Engine.FindObjects(typeof(Behaviour)).ToArray()) {
				Behaviour b = (Behaviour)o;
				if (!b.enabled || b.destroyed) continue;
				if (b is Animator) ((Animator)b).Tick(dt);
				else if (b is NavMeshAgent) ((NavMeshAgent)b).Tick(dt);
			}
		}
	}

	public class Joint : Component { public Vector3 axis = Vector3.right; }
	public class HingeJoint : Joint { }

	public class ClothSphereColliderPair
	{
		public SphereCollider first { get; set; }
		public SphereCollider second { get; set; }
		public ClothSphereColliderPair(SphereCollider a) { first = a; }
	}

	public class Cloth : Component { public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0]; }
}
