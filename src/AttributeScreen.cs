/*
 * Shows five attribute rows of stars for the player being customized, including bonuses from the
 * chosen shoes and ball. Awake reads the saved show/hide preference and caches each row's star
 * transforms, sorted by name. UpdateStars converts each attribute into half-star steps and picks a
 * material for each star. The static i property finds the instance lazily, and OnEnable and
 * OnDisable set and clear it. InfoPressed toggles whether the rows are shown and moves the panel
 * to match.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class AttributeScreen : UIScreen {
	
	private static AttributeScreen s_Instance = null;
	
	public static AttributeScreen i {
		get {
			// Falls back to a scene search when no enabled instance has registered, and logs and
			// returns null if none is found.
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(AttributeScreen)) as AttributeScreen;
				
				if (s_Instance == null) Debug.Log("Error: There needs to be exactly one AttributeScreen in the scene.");
			}
			return s_Instance;
		}
	}
	
	public Material starMaterial;
	public Material halfStarMaterial;
	public Material noStarMaterial;
	
	public Material blueStarMat;
	public Material blueHalfStarMat;
	public Material completedBlueStarMat;
	
	public Material greenStarMat;
	public Material greenHalfStarMat;
	
	public Transform[] attributeTransforms;
	
	public CCText nameText;
	
	private Dictionary<int, List<Transform>> starsDict;
	
	private bool showingAttributes = true;
	public bool ShowingAttributes {
		get { return showingAttributes; }
	}
	
	private void OnDisable () {
		s_Instance = null;
	}
	
	private void OnEnable () {
		s_Instance = this;
	}
	
	private void Awake () {
	
		showingAttributes = (PlayerPrefs.GetInt("ShowingAttributes", 1) == 1);
		
		starsDict = new Dictionary<int, List<Transform>>();
		
		for (var i = 0;i<5;i++) {
			
			// Needs five attributeTransforms. Stars are sorted by name because UpdateStars fills
			// them in list order, one unit of value per star.
			List<Transform> stars = new List<Transform>(Utilityx.FindTransformsContaining(attributeTransforms[i], "Star"));
			stars.Sort((x, y) => x.name.CompareTo(y.name));
			
			starsDict[i] = stars;
		}
	}
	
	public override void Show () {
		if (visible) return;
		base.Show();

		for (var i = 0;i<5;i++) {
			Utilityx.SetVisibility(attributeTransforms[i], showingAttributes);
		}
		
		if (showingAttributes) {
			// With the rows shown the panel sits at local y 0.75, and with them hidden at 0.1.
			// InfoPressed repeats this placement.
			transform.localPosition = new Vector3(transform.localPosition.x, 0.75f, transform.localPosition.z);
		}
		else {
			transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);
		}
	}
	
	public override void Hide () {
		base.Hide();
		
	}
	
	public BallItem CurrentBall () {
		if (SingletonScript<StoreManager>.i.CustomizeBasketball != null) {
			return SingletonScript<CharacterManager>.i.BallForID(SingletonScript<StoreManager>.i.CustomizeBasketball.id);
		}
		return SingletonScript<CharacterManager>.i.BallForID(SingletonScript<CharacterManager>.i.SelectedBallID);
	}
	
	public void UpdateStars () {
	
		Player selectedPlayer = SingletonScript<StoreManager>.i.CustomizePlayer;
		
		float[] playerAttributes = new float[] {selectedPlayer.shooting2PtAbility, selectedPlayer.shooting3PtAbility,
			selectedPlayer.dunkAbility, selectedPlayer.stealAbility, selectedPlayer.speedAbility};
		
		float[] shoesAtts = new float[5];
		
		float[] ballAtts = new float[5];
		
		Shoes selectedShoes = SingletonScript<CharacterManager>.i.ShoesForID(SingletonScript<StoreManager>.i.CustomizeShoes);
		
		if (selectedShoes != null) {
			// Shoes add only to rows 2 to 4 and the ball only to rows 0 and 1. All other entries
			// stay 0.
			shoesAtts[2] = selectedShoes.dunkAbility;
			shoesAtts[3] = selectedShoes.stealAbility;
			shoesAtts[4] = selectedShoes.speedAbility;
		}
		
		BallItem selectedBall = CurrentBall();
		
		if (selectedBall != null) {
			
			ballAtts[0] = selectedBall.shooting2PtAbility;
			ballAtts[1] = selectedBall.shooting3PtAbility;
		}
		
		nameText.Text = selectedPlayer.playerName;

		for (var i = 0;i<5;i++) {	
				
			List<Transform> stars = starsDict[i];
			
			// Multiplies by 10, rounds, and halves, so values count in half stars: 0.7 becomes 7 ×
			// 0.5 = 3.5. shoesValue and ballValue are running totals.
			float attValue = ((float)System.Math.Round((playerAttributes[i]*10d), System.MidpointRounding.AwayFromZero))*0.5f;
			float shoesValue = attValue+((float)System.Math.Round((shoesAtts[i]*10d), System.MidpointRounding.AwayFromZero))*0.5f;
			float ballValue = shoesValue+((float)System.Math.Round((ballAtts[i]*10d), System.MidpointRounding.AwayFromZero))*0.5f;
			
			float startValue = 1;

			foreach (Transform star in stars) {
				
				// Example with a base of 2.5 and a total of 4: stars 1 and 2 are full, star 3 is
				// completed blue (3 − 2.5 ≤ 0.5), star 4 is blue, and star 5 is empty.
				if (attValue >= startValue) {
					star.GetComponent<Renderer>().material = starMaterial;
				}
				else if (ballValue >= startValue) {
					
					if (startValue-attValue <= 0.5f)
						star.GetComponent<Renderer>().material = completedBlueStarMat;
					else
						star.GetComponent<Renderer>().material = blueStarMat;
				}
				else if (ballValue >= startValue-0.5f) {
					
					// A half star is plain when the base already reaches it, and blue when a bonus
					// supplies it.
					if (attValue >= startValue-0.5f) {
						star.GetComponent<Renderer>().material = halfStarMaterial;
					}
					else {
						star.GetComponent<Renderer>().material = blueHalfStarMat;
					}
				}
				else {
					star.GetComponent<Renderer>().material = noStarMaterial;
				}

				startValue += 1;
			}
		}
	}
	
	private void InfoPressed (UIButton button) {
		SingletonScript<UIManager>.i.storeShowInfo.Play();
		
		// Changes only the in-memory setting. The rows and the panel position update at once,
		// without reopening the screen.
		showingAttributes = !showingAttributes;
		
		for (var i = 0;i<5;i++) {
			Utilityx.SetVisibility(attributeTransforms[i], showingAttributes);
		}
		
		if (showingAttributes) {
			transform.localPosition = new Vector3(transform.localPosition.x, 0.75f, transform.localPosition.z);
		}
		else {
			transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);
		}
	}
}
