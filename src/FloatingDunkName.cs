/*
 * Pops up the name of a dunk the main player performs and keeps it at the player's hips until a
 * timer ends and it fades. CourtManager's shootEvent starts it only when no player is tracked, and
 * shootingPlayer is cleared only at the end of HideHelper, so overlapping dunks are ignored.
 */
using UnityEngine;
using System.Collections;

public class FloatingDunkName : SingletonScript<FloatingDunkName>
{
	public CCText text;

	private Player shootingPlayer;

	void OnDisable()
	{
		CourtManager.shootEvent -= shootEvent;
	}

	void OnEnable()
	{
		CourtManager.shootEvent += shootEvent;
	}

	public void Show()
	{
		Utilityx.SetVisibility(transform, true);
		transform.position = shootingPlayer.HipsPosition() + Vector3.up * -3.5f + Vector3.forward * 2.0f;
		BerpIn.BerpInTransform(text.transform, 0.4f, 0.02f);
		StartCoroutine(HideHelper());
	}

	IEnumerator HideHelper()
	{
		float timer = 0.0f;
		float length = 8.0f;

		while (timer < length)
		{
			// The 8-unit wait advances by deltaTime divided by DunkSpeed, so DunkSpeed 2 stretches
			// it to 16 s.
			timer += Time.deltaTime / shootingPlayer.DunkSpeed;
			yield return null;
		}

		FadeOut.FadeOutChildren(transform, 0.4f, 0.0f);

		FloatingDunkBar.i.Hide(false);

		timer = 0.0f;
		// The 0.42 s wait lets the 0.4 s fade finish before hiding.
		length = 0.42f;

		while (timer < length)
		{
			timer += Utilityx.DeltaTime();
			yield return null;
		}

		shootingPlayer = null;
		Utilityx.SetVisibility(transform, false);
	}

	void LateUpdate()
	{
		if (shootingPlayer == null)
			return;

		transform.position = shootingPlayer.HipsPosition() + Vector3.up * -3.5f + Vector3.forward * 2.0f;
	}

	void shootEvent(Player player, Ball ball, ShotType shotType)
	{
		if (shootingPlayer != null)
			return;

		if (shotType == ShotType.Dunk && player == SingletonScript<PlayerManager>.i.MainPlayer)
		{
			shootingPlayer = player;
			text.Text = SingletonScript<CharacterManager>.i.DunkForID(shootingPlayer.CurrentDunkNumber).name;
			Show();
		}
	}
}
