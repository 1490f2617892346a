using UnityEngine;
using System;

/// <summary>
/// The court a scene holds: its size, its named locations and camera views (children of
/// "Locations" and "Camera Views"), and the shot rules that follow from where a player stands.
/// Team 0 shoots at the right basket (x > 0) and team 1 at the left; in a multiplayer match both
/// shoot at the right, so a player's shot worth and placement follow his own target basket.
/// </summary>
public class Court : MonoBehaviour {

	public static Court current;

	/// <summary>
	/// Fires with the court's location name once Court.current is set.
	/// </summary>
	public static event Action<string> loadedCourtEvent;

	public string locationName;
	public float width = 30f;
	public float depth = 50f;
	/// <summary>
	/// Shots from this far from the basket's floor spot or farther are worth 3.
	/// </summary>
	public float threePointRadius = 12f;
	public Renderer surfaceRenderer;

	private Color surfaceColor = Color.white;
	public Color SurfaceColor {
		get { return surfaceColor; }
	}

	void Awake () {
		current = this;
		if (surfaceRenderer != null) {
			surfaceColor = surfaceRenderer.material.color;
		}
	}

	void Start () {
		if (loadedCourtEvent != null) {
			loadedCourtEvent(locationName);
		}
	}

	public Transform Location (string name) {
		return transform.Find("Locations/" + name);
	}

	public Transform CameraView (string name) {
		return transform.Find("Camera Views/" + name);
	}

	/// <summary>
	/// +1 for the right half, -1 for the left: the side of the basket the team shoots at.
	/// </summary>
	static float TargetSide (int teamNum) {
		return teamNum == 0 ? 1f : -1f;
	}

	/// <summary>
	/// A machine shot has no shooter and is worth 0 here; its worth comes from the ball.
	/// </summary>
	public static int CalculateShotWorth (Player player) {
		if (player == null) {
			return 0;
		}
		return CalculateShotWorth(player.transform.position, player.TargetBasket, player.CourtSide);
	}

	public static int CalculateShotWorth (Vector3 pos, int teamNum) {
		return CalculateShotWorth(pos, teamNum == 0 ? SingletonScript<CourtManager>.i.RightBasket : SingletonScript<CourtManager>.i.LeftBasket, TargetSide(teamNum));
	}

	static int CalculateShotWorth (Vector3 pos, Basket basket, float side) {
		Vector3 basketSpot = new Vector3(side * current.width * 0.5f, 0f, 0f);
		if (basket != null) {
			basketSpot = basket.transform.position;
		}
		Vector3 flat = new Vector3(pos.x - basketSpot.x, 0f, pos.z - basketSpot.z);
		return flat.magnitude >= current.threePointRadius ? 3 : 2;
	}

	/// <summary>
	/// Behind the half-court line, away from the basket the player shoots at.
	/// </summary>
	public static ShotPlacement GetPlacement (Player player) {
		return player.transform.position.x * player.CourtSide < 0f ? ShotPlacement.Backcourt : ShotPlacement.Frontcourt;
	}

	/// <summary>
	/// A spot on the floor in the team's shooting half, or in the other half when shootingSide is false.
	/// </summary>
	public static Vector3 RandomPosition (int teamNum, bool shootingSide) {
		float side = shootingSide ? TargetSide(teamNum) : -TargetSide(teamNum);
		return ConstrainToCourt(new Vector3(side * UnityEngine.Random.Range(0f, current.width * 0.5f), 0f, UnityEngine.Random.Range(-current.depth * 0.5f, current.depth * 0.5f)), 1f);
	}

	public static Vector3 ConstrainToCourt (Vector3 pos, float margin = 0f) {
		float x = current.width * 0.5f - margin;
		float z = current.depth * 0.5f - margin;
		return new Vector3(Mathf.Clamp(pos.x, -x, x), pos.y, Mathf.Clamp(pos.z, -z, z));
	}
}
