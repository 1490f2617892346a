/*
 * Drives the season map. Awake clones a template pin once per season match and removes the
 * template. Show places each pin at the map location whose child name matches that opponent's team
 * name, then zooms on the next opponent. ZoomOnLocation fills a popup with the team's name,
 * location and logo and starts a 1.2-second zoom that shows the popup when it finishes. Hide stops
 * that coroutine, so the popup never appears on a hidden map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamMatchMap : MonoBehaviour {

	public Transform mapLocations;
	public Transform matchPin;
	public Transform popupTransform;

	List<Transform> matchPins;

	bool visible;

	CCText teamText;
	CCText locationText;
	CCText difficultyText;
	Renderer teamHeaderRenderer;

	/// <summary>
	/// Each clone copies the template's parent, scale and local position, so the template can then
	/// be destroyed. The popup's children must be named Team Text, Location Text and Team Header.
	/// </summary>
	void Awake () {
		matchPins = new List<Transform>();
		for (int i = 0; i < TeamMatchManager.SeasonLength; i++ ) {
			GameObject matchPinClone = Instantiate(matchPin.gameObject);
			matchPinClone.transform.parent = matchPin.parent;
			matchPinClone.transform.localScale = matchPin.localScale;
			matchPinClone.transform.localPosition = matchPin.localPosition;

			matchPins.Add(matchPinClone.transform);
		}
		Destroy(matchPin.gameObject);

		Hide();

	  teamText = popupTransform.Find("Team Text").GetComponent<CCText>();
	  locationText = popupTransform.Find("Location Text").GetComponent<CCText>();
	  teamHeaderRenderer = popupTransform.Find("Team Header").GetComponent<Renderer>();
	}

	public void Show() {
		visible = true;
		Utilityx.SetVisibility(transform, true);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		// The popup stays hidden until the zoom finishes.
		Utilityx.SetVisibility(popupTransform, false);
		
		List<int> opponents = SingletonScript<TeamMatchManager>.i.GetOpponents();
		// GetOpponents must hold at least SeasonLength ids, with pin i going to opponent i.
		for (int i = 0; i < TeamMatchManager.SeasonLength; i++) {
			Team opponent = SingletonScript<CharacterManager>.i.TeamForID(opponents[i]);
			Transform pinLoc = LocationTrans(opponent.name);
			matchPins[i].transform.position = pinLoc.position;
		}
		
		int nextID = SingletonScript<TeamMatchManager>.i.NextOpponent();
		ZoomOnLocation(nextID);
	}
	
	/// <summary>
	/// Returns the first child of mapLocations whose name equals the team name, or logs and returns
	/// null when none matches.
	/// </summary>
	private Transform LocationTrans(string teamName) {
		Transform trans = null;
		foreach (Transform child in mapLocations) {
			if (child.name == teamName) {
				trans = child;
				break;
			}
		}
		if (trans == null) Debug.Log("No location named: " + teamName);

		return trans;
	}

	public void ZoomOnLocation(int id) {
		Team opponent = SingletonScript<CharacterManager>.i.TeamForID(id);
		Transform loc = LocationTrans(opponent.name);
		GameDifficulty difficulty = SingletonScript<TeamMatchManager>.i.DifficultyForMatch(SingletonScript<TeamMatchManager>.i.GetMatchesPlayed());

		teamText.Text = "Team: " + opponent.name;
		locationText.Text = "Location: " + opponent.locationName;
		teamHeaderRenderer.material.mainTexture = opponent.logoTex;
		teamHeaderRenderer.material.color = Color.white;
		teamHeaderRenderer.material.SetFloat("_Saturation", 1.0f);

		// The popup sits one unit back along z from the location.
		popupTransform.position = loc.position + Vector3.forward * -1;
		
		StartCoroutine(ZoomHelper(loc));
	}

	IEnumerator ZoomHelper(Transform zoomTarget) {
		float timer = 0.0f;
		float length = 1.2f;

		Vector3 startPos = transform.localPosition;
		Vector3 startScale = transform.localScale;

		// The map moves opposite to the location's offset, scaled by the same 1.8 used for the
		// zoom, so a location 2 units right has the map ending 3.6 units left.
		Vector3 targetPos = -zoomTarget.localPosition * 1.8f;

		while (timer < length) {
			transform.localPosition = Vector3x.Hermite (startPos, targetPos, timer / length);
			transform.localScale = Vector3x.Hermite (startScale, Vector3.one * 1.8f, timer / length);
			// Z scale is kept at its start value, so only x and y zoom.
			transform.localScale = new Vector3( transform.localScale.x, transform.localScale.y, startScale.z );
			
			timer += Time.deltaTime;
			yield return null;
		}
		ShowPopup();
	}
	
	void ShowPopup () {
		Utilityx.SetVisibility(popupTransform, true);
		BerpIn.BerpInTransform(popupTransform, 0.6f, 0.01f);
	}

	public void Hide() {
		visible = false;
		Utilityx.SetVisibility(transform, false);

		// Stopping all coroutines cancels any running zoom, so ShowPopup cannot run afterwards.
		StopAllCoroutines();
	}
}
