/*
 * Animates a dunk-power bar: Update polls Player.DunkPower, and when it rises, Animate eases the
 * bar up while a tone rises in pitch; power near zero empties it through Use. The bar moves by
 * shifting the x offset of each material's _AlphaTex. A full bar pulses its tint until Use or the
 * next fill stops all coroutines.
 */
using UnityEngine;
using System.Collections;

public class DunkBarUI : SingletonScript<DunkBarUI>
{
	public DunkBarKind kind;

	public Transform headerTransform;
	public Transform controllerTransform;

	public GameObject headerBar;
	public GameObject headerBarBlurred;
	public GameObject controllerBar;

	public AudioCrumb useCrumb;

	private AudioSource audioSource;

	private Player player;
	private Material headerBarMat;
	private Material headerBarBlurredMat;
	private Material controllerBarMat;

	public float currentSize;
	public float CurrentSize { get { return currentSize; } }

	private bool visible;
	public bool Visible { get { return visible; } }

	private bool animating;

	private Rangef controllerBarRange = new Rangef(0.5f, -0.42f);
	private Rangef headerBarRange = new Rangef(0.49f, 0.0f);

	public Player Player
	{
		get { return player; }
		set { player = value; }
	}

	void Awake()
	{
		// Renderer.material gives each renderer its own material copy, so the offsets and tints
		// set here leave other objects alone.
		headerBarMat = headerBar.GetComponent<Renderer>().material;
		headerBarBlurredMat = headerBarBlurred.GetComponent<Renderer>().material;
		controllerBarMat = controllerBar.GetComponent<Renderer>().material;
		audioSource = GetComponent<AudioSource>();
	}

	void Start()
	{
		// Start forces the controller style, overriding any kind chosen in the inspector.
		kind = DunkBarKind.Controller;
		currentSize = 0.0f;
		SetVisibleBarSize(0.0f);
	}

	void Update()
	{
		if (player == null)
			return;

		if (!animating && player != null)
		{
			// Power that only drops, e.g. from 0.8 to 0.5, changes nothing; the bar empties only
			// when power is under 0.001 while the bar is above 0.1.
			float targetSize = player.DunkPower;

			if (currentSize < targetSize)
			{
				StopAllCoroutines();
				audioSource.Stop();

				// currentSize jumps to the target at once while Animate only moves what is drawn;
				// Animate sets animating before its first yield, so Update starts no other fill
				// until this one ends.
				StartCoroutine(Animate(currentSize, targetSize, 0.6f));
				currentSize = targetSize;

				if (currentSize >= 1.0f)
				{
					currentSize = 1.0f;
					StartCoroutine("PulseColor");
				}
			}
			else if (targetSize < 0.001f && currentSize > 0.1f)
				Use();
		}
	}

	IEnumerator Animate(float fromSize, float toSize, float length)
	{
		float timer = 0.0f;

		audioSource.Play();
		animating = true;
		while (timer < length)
		{
			float size = Mathfx.Hermite(fromSize, toSize, timer / length);
			audioSource.pitch = 0.5f + size / 2.0f;
			SetVisibleBarSize(size);
			// Dividing by timeScale keeps the 0.6 s fill in real time when the game is slowed;
			// pitch runs from 0.5 at empty to 1.0 at full.
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}

		animating = false;
		audioSource.Stop();

		// The loop's last frame stops short of length, so the end size is set exactly here.
		SetVisibleBarSize(toSize);
    }

	void SetVisibleBarSize(float size)
	{
		switch (kind)
		{
			case DunkBarKind.Header:
			{
				headerBarMat.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(size), 0.0f));
				headerBarBlurredMat.SetTextureOffset("_AlphaTex", new Vector2(headerBarRange.Lerp(size), 0.0f));
				break;
			}
			case DunkBarKind.Controller:
			{
				controllerBarMat.SetTextureOffset("_AlphaTex", new Vector2(controllerBarRange.Lerp(size), 0.0f));
				break;
			}
		}
	}

	IEnumerator PulseColor()
	{
		float timer = 0.0f;

		Color col1 = Color.white;
		Color col2 = Colorx.Hex("FFA526");

		while (true)
		{
			// PingPong at 1.5x speed swings 0 to 1 and back every 1.33 s, eased by Coserp; this
			// uses scaled time, unlike Animate.
			Color col = Color.Lerp(col1, col2, Mathfx.Coserp(0.0f, 1.0f, Mathf.PingPong(timer * 1.5f, 1.0f)));

			headerBarMat.SetColor("_MainColor", col);
			controllerBarMat.SetColor("_MainColor", col);

			timer += Time.deltaTime;
			yield return null;
		}
	}

	void Use()
	{
		StopAllCoroutines();
		audioSource.Stop();

		currentSize = 0.0f;
		SetVisibleBarSize(0.0f);

		// Stopping PulseColor leaves its last tint in place, so both tints go back to white here.
		headerBarMat.SetColor("_MainColor", Color.white);
		controllerBarMat.SetColor("_MainColor", Color.white);
	}

	public void Reset()
	{
		// Empties the bar as Use does, which also ends a full bar's pulse; a fill still running
		// ends too.
		Use();
		animating = false;
	}

	public void Show()
	{
		Utilityx.SetVisibility(kind == DunkBarKind.Controller ? controllerTransform : headerTransform, true);
		visible = true;
	}

	public void Hide()
	{
		Utilityx.SetVisibility(controllerTransform, false);
		Utilityx.SetVisibility(headerTransform, false);
		visible = false;
	}
}
