// The prefabs the game instantiates: players, balls, coins, hotspots, cones, racks and pop-ups, with blank art.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's prefab recipes with placeholder visuals. Each public builder except Rack and
/// Parts wraps its work in EngineHost.Prefab and returns the main component. Rack builds straight
/// into the scene under a parent, and Parts is the helper that makes numbered visual children. The
/// layer constants are the ones given to players, the court floor and the basket colliders.
/// </summary>
static class Prefabs
{
	public const int Players = 8, Stadium = 9, Court = 10, Objects = 11;

	public static Player Player() {
		return EngineHost.Prefab(() => {
			GameObject g = Build.Obj("Player");
			g.layer = Players;
			CharacterController cc = g.AddComponent<CharacterController>();
			// A capsule 6 high centred at y 3 spans from the feet at 0 to the head at 6, with a
			// radius of 1.2.
			cc.center = new Vector3(0, 3, 0);
			cc.height = 6;
			cc.radius = 1.2f;
			Player p = Build.Add<Player>(g);
			p.mainRenderer = Build.Visual(Build.Obj("Body", g.transform));
			p.ballTransform = Build.Obj("Ball Hand", g.transform, 0.8f, 4f, 0.6f).transform;
			Build.Obj("Head", g.transform, 0, 6, 0);
			Build.Obj("Hips", g.transform, 0, 3.5f, 0);
			Animator animator = g.AddComponent<Animator>();
			PlayerAnimator pa = Build.Add<PlayerAnimator>(g);
			pa.animator = animator;
			p.playerAnimator = pa;
			g.AddComponent<PlayerAgent>();
			return p;
		});
	}

	public static Ball Ball(int id) {
		return EngineHost.Prefab(() => {
			GameObject g = Build.Obj("Ball");
			g.tag = "Ball";
			Rigidbody rb = g.AddComponent<Rigidbody>();
			rb.useGravity = false;
			// A solid sphere of radius 0.5 with a 0.6 trigger around it, so the trigger reaches
			// 0.1 past the surface.
			g.AddComponent<SphereCollider>().radius = 0.5f;
			SphereCollider trigger = g.AddComponent<SphereCollider>();
			trigger.radius = 0.6f;
			trigger.isTrigger = true;
			ShootoutBall sb = g.AddComponent<ShootoutBall>();
			Ball b = Build.Add<Ball>(g);
			b.id = id;
			b.shootoutBall = sb;
			b.mainRenderer = Build.Visual(g);
			b.particleEmitters = new ParticleSystem[0];
			b.trailRenderer = null;
			return b;
		});
	}

	public static Coin Coin() {
		return EngineHost.Prefab(() => {
			GameObject g = Build.Obj("Coin");
			g.AddComponent<Rigidbody>();
			g.AddComponent<SphereCollider>().radius = 0.5f;
			Coin c = Build.Add<Coin>(g);
			c.valueMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
			return c;
		});
	}

	public static Hotspot Hotspot() {
		return EngineHost.Prefab(() => {
			// Lifted 0.05 above the court floor, whose top lies at y 0.
			GameObject g = Build.Obj("Hotspot", null, 0, 0.05f, 0);
			Build.Visual(g);
			Hotspot h = Build.Add<Hotspot>(g);
			h.powerup = new Powerup();
			return h;
		});
	}

	// A cone falls to the floor; a trigger around it catches the players who run into it.
	public static GameObject Cone() {
		return EngineHost.Prefab(() => {
			GameObject g = Build.Obj("Cone");
			Build.Visual(g);
			g.AddComponent<Rigidbody>();
			g.AddComponent<BoxCollider>();
			BoxCollider box = Build.Obj("Trigger", g.transform).AddComponent<BoxCollider>();
			box.isTrigger = true;
			// The trigger box is 1.5 wide and 3 high around the cone.
			box.size = new Vector3(1.5f, 3f, 1.5f);
			Build.Add<Cone>(g);
			return g;
		});
	}

	public static FlyingText FlyingText() {
		return EngineHost.Prefab(() => {
			GameObject g = Build.Obj("FlyingText");
			g.AddComponent<AudioSource>();
			FlyingText ft = Build.Add<FlyingText>(g);
			// Relies on Build.Add having set ft.text; only that text fades.
			ft.fadeTransforms = new[] { ft.text.transform };
			ft.fadeToBlackTransforms = new Transform[0];
			return ft;
		});
	}

	// A rack of slots "Ball 1".."Ball n" with a trigger that hands a ball to a player standing on it.
	public static BallRack Rack(string name, Transform parent, Vector3 pos, int slots) {
		GameObject g = Build.Obj(name, parent);
		g.transform.position = pos;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// Like the player's capsule, the trigger runs from the floor up to height 6.
		box.size = new Vector3(3, 6, 3);
		box.center = new Vector3(0, 3, 0);
		BallRack rack = Build.Add<BallRack>(g);
		// Slots stack upward 0.3 apart: Ball 1 at y 1.3, Ball 2 at 1.6, Ball 3 at 1.9.
		for (int i = 1; i <= slots; i++) Build.Obj("Ball " + i, rack.balls, 0, 1 + i * 0.3f, 0);
		return rack;
	}

	public static ScratchReward Reward(ScratchRewardType type) {
		return EngineHost.Prefab(() => {
			// Named from the enum value, as in "Coins Reward".
			ScratchReward r = Build.Add<ScratchReward>(Build.Obj(type + " Reward"));
			r.type = type;
			return r;
		});
	}

	public static Dialog Dialog(bool twoButtons) {
		return EngineHost.Prefab(() => {
			Dialog d = Build.Screen<Dialog>(twoButtons ? "Two Button Dialog" : "One Button Dialog");
			Build.Text(Build.Button(d.transform, "Button 1", null, null).transform, "Label");
			if (twoButtons) Build.Text(Build.Button(d.transform, "Cancel Button", null, null).transform, "Label");
			// A dialog covers the screen: its backing, in front of every other button, takes their touches.
			foreach (UIButton b in d.GetComponentsInChildren<UIButton>(true)) b.transform.position -= Vector3.forward;
			GameObject backing = Build.Obj("Backing", d.transform, 0, 0, 9.5f);
			backing.layer = Build.UILayer;
			backing.AddComponent<BoxCollider>().size = new Vector3(40, 24, 0.1f);
			return d;
		});
	}

	public static VSScreen VSScreen() {
		return EngineHost.Prefab(() => {
			VSScreen vs = Build.Add<VSScreen>(Build.Obj("VS Screen"));
			vs.flagContainer = Build.Obj("Flags", vs.transform);
			// Four arcade players, two challenge players and two backgrounds a side.
			vs.arcadePlayerTransforms = Parts(vs.transform, "Arcade Player", 4);
			vs.challengePlayerTransforms = Parts(vs.transform, "Challenge Player", 2);
			vs.leftBackgrounds = Parts(vs.transform, "Left Background", 2);
			vs.rightBackgrounds = Parts(vs.transform, "Right Background", 2);
			vs.flags = new[] { Build.Visual(Build.Obj("Flag 1", vs.flagContainer.transform)), Build.Visual(Build.Obj("Flag 2", vs.flagContainer.transform)) };
			return vs;
		});
	}

	/// <summary>
	/// Makes n children named "name 1" to "name n", each with a visual, and returns their
	/// transforms in that order.
	/// </summary>
	public static Transform[] Parts(Transform parent, string name, int n) {
		List<Transform> parts = new List<Transform>();
		for (int i = 1; i <= n; i++) {
			GameObject g = Build.Obj(name + " " + i, parent);
			Build.Visual(g);
			parts.Add(g.transform);
		}
		return parts.ToArray();
	}
}
