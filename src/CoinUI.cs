/*
 * A singleton coin and level readout. While visible, it rewrites the formatted coin amount and
 * player level every LateUpdate. An endless coroutine fades a glow over the coin at random
 * intervals. Show moves the readout to the left when a GameManager is in the scene and to the
 * right otherwise. Pressing it opens the coin store on the title screen; during a game it sets a
 * PlayerPrefs flag and asks GameManager to quit.
 */
using UnityEngine;
using System.Collections;

public class CoinUI : UIScreen {

	public CCText textMesh;
	public CCText levelNum;
	public Transform coinTransform;
	public Transform glowTransform;

	private float startYPos;
	private static CoinUI s_Instance = null;
	public static CoinUI i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(CoinUI)) as CoinUI;
				
				if (s_Instance == null) {
					Debug.Log ("Error: There needs to be exactly one CoinUI in the scene.");
				}
			}
			return s_Instance;
		}
	}

	private void OnEnable () {
		s_Instance = this;
	}
	
	private void OnDisable () {
		s_Instance = null;
	}

	private Material glowMat;

	public override void Awake(){
		base.Awake();
		// Reading .material gives this renderer its own material instance, so the glow's colour
		// changes affect this glow only.
		glowMat = glowTransform.GetComponent<Renderer> ().material;
	}

	private void Start () {
		startYPos = coinTransform.position.y;
		StartCoroutine (GlowHelper ());
	}

	IEnumerator GlowHelper () {
		float timer = 0;

		while (true) { //loop this forever
			float delay = Random.Range(4.0f, 12.0f); //delay some number of seconds
			
			//glow fades
			float fadeTime = Random.Range (2.0f, 4.0f);
			Color fadeStartColor = new Color (0, 0, 0, 0.8f);
			float opacity = Random.Range (0.4f, 0.7f);
			Color fadeMiddleColor = new Color (opacity, opacity, opacity, 0.9f);
			Color fadeEndColor = new Color (0, 0, 0, 0.9f);

			// Jitters the glow by up to 0.1 on x and z around the coin; the next line then fixes
			// its local height at 1.20.
			glowTransform.position = new Vector3(coinTransform.position.x + Random.Range (-0.1f, 0.1f), 
			                                     startYPos, 
			                                     coinTransform.position.z + Random.Range (-0.1f, 0.1f));
			glowTransform.localPosition = new Vector3(glowTransform.localPosition.x, 1.20f, glowTransform.localPosition.z);

			timer = 0;
			while(timer < delay) {
				// Dividing by timeScale counts real seconds. At timeScale 0.5, a frame with a
				// deltaTime of 0.01 adds 0.02.
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}

			timer = 0;
			// Each half takes half of fadeTime; a fadeTime of 3 gives 1.5 s up to the middle
			// colour and 1.5 s back down.
			float length = fadeTime*0.5f;
			while(timer < length) {//go from fade start to mid
				glowMat.color = Color.Lerp (fadeStartColor, fadeMiddleColor, timer / length);
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}
			timer = 0;
			length = fadeTime*0.5f;
			while(timer < length) {//go from mid to end
				glowMat.color = Color.Lerp (fadeMiddleColor, fadeEndColor, timer / length);
				timer += Time.deltaTime / Time.timeScale;
				yield return null;
			}
		}
	}

	public override void Show () { //display the coin UI
		base.Show ();

		if (FindObjectOfType (typeof(GameManager)) != null) {
			// Abs forces the sign no matter which side the readout was on before.
			transform.localPosition = new Vector3(-Mathf.Abs (transform.localPosition.x), transform.localPosition.y, transform.localPosition.z);
		} else {
			transform.localPosition = new Vector3(Mathf.Abs (transform.localPosition.x), transform.localPosition.y, transform.localPosition.z);
		}
	}

	private void LateUpdate () {

		if (!Visible) { //if the coins ins't visable, then don't display text
			return;
		}

		textMesh.Text = SingletonScript<CurrencyManager>.i.VisibleAmount.ToString("n0"); //display the currency amount as your leveling up
		levelNum.Text = "LEVEL " + SingletonScript<LevelingScreen>.i.CurrentLevel.ToString("n0");
	}

	private void ButtonPressed () {

		// Ignored while the reward screen is up, although the click sound still plays.
		if(!SingletonScript<RewardScreen>.i.Visible) { 
			if (FindObjectOfType (typeof(TitleManager)) != null) {
				TitleManager.i.ShowStoreScreen (RosterState.Coins);
			} else {
				PlayerPrefs.SetInt ("ForceStore", 1);
				GameManager.i.SendMessage ("QuitButtonPressed");
			}
		}

		UIManager.i.PlaySound(UISound.MainButton);
	}
}
