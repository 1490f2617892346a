/*
 * Animates a player's face and blinking through PlayerAnimator, except at quality levels 0 and 1.
 * An idle loop sets face 4, then alternates short tired (face 5) or angry (face 1) spells with
 * pauses of 1 to 4 s. A separate loop sets Is Blinking every 2 to 10 s, and PlayerAnimator.Step
 * clears it once the blink state plays. BeAngry stops both loops, holds face 1 for 1 to 3 s, then
 * restarts them.
 */
using System;
using UnityEngine;
using System.Collections;

public class PlayerFace : MonoBehaviour
{
  public Player player;

  void Start ()
  {
    if (QualitySettings.GetQualityLevel() <= 1)
    { return; }

    player.playerAnimator.SetFace(0);
    StartCoroutine(IdleHelper());
    StartCoroutine(BlinkHelper());
  }

  IEnumerator IdleHelper ()
  {
    yield return new WaitForSeconds(1f);
    player.playerAnimator.SetFace(4);
    yield return new WaitForSeconds(2f);

    while (true)
    {
      // Range(0, 100) gives 0 to 99, so values 0 to 79, an 80% chance, pick the tired face.
      int random = UnityEngine.Random.Range(0, 100);
      if (random < 80)
      {
        yield return StartCoroutine(TiredHelper());
      }
      else
      {
        yield return StartCoroutine(AngryHelper());
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 4f));
    }
  }

  IEnumerator BlinkHelper ()
  {
    while (true)
    {
      yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 10f));
      player.playerAnimator.animator.SetBool("Is Blinking", true);
    }
  }

  IEnumerator TiredHelper ()
  {
    player.playerAnimator.SetFace(5);
    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
    player.playerAnimator.SetFace(4);
  }

  IEnumerator AngryHelper ()
  {
    player.playerAnimator.SetFace(1);
    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
    player.playerAnimator.SetFace(4);
  }

  public void BeAngry ()
  {
    // No face changes at quality level 0 or 1, as in Start.
    if (QualitySettings.GetQualityLevel() <= 1)
    { return; }

    StopAllCoroutines();
    StartCoroutine(BeAngryHelper());
  }

  IEnumerator BeAngryHelper ()
  {
    player.playerAnimator.SetFace(1);
    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
    player.playerAnimator.SetFace(0);

    StartCoroutine(IdleHelper());
    StartCoroutine(BlinkHelper());
  }
}
