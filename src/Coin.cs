/*
 * Throws a coin with a random velocity, lets it fall until it settles at height 3, then homes it
 * onto the first player that comes within 10 units and pays out its worth when it touches a
 * collider on layer 8. The CheckForPickup coroutine only picks the target. Update handles the
 * landing, the shadow and the homing movement. The coin is destroyed after 10 seconds, on pickup,
 * or when a game starts or ends.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
  public Transform coinObject;
  public Transform shadowTransform;

  public AudioCrumb collectCrumb;
  public AudioClip[] impactClips;

  public Material[] valueMaterials;

  Player flyingTowardPlayer;
  /// <summary>
  /// Seconds since homing began; Update uses it for the speed ramp.
  /// </summary>
  float flyTowardPlayerTime;

  public int worth = 5;

  void OnEnable ()
  {
    GameManager.newGameEvent += newGameEvent;
    GameManager.endGameEvent += endGameEvent;
  }

  void OnDisable ()
  {
    GameManager.newGameEvent -= newGameEvent;
    GameManager.endGameEvent -= endGameEvent;
  }

  void Start ()
  {
    GetComponent<Rigidbody>().isKinematic = false;
    // The x velocity is always negative, so every coin is thrown toward -x and upward, with a
    // random sideways spread in z.
    GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-10f, -2f), Random.Range(8f, 14f), Random.Range(-6f, 6f));
    GetComponent<Collider>().isTrigger = true;

    StartCoroutine(AutoHide(10f));
    StartCoroutine(CheckForPickup());
  }

  IEnumerator AutoHide (float time)
  {
    yield return new WaitForSeconds(time);
    Destroy(gameObject);
  }

  IEnumerator CheckForPickup ()
  {
    flyingTowardPlayer = null;
    while (flyingTowardPlayer == null)
    {
      foreach (Player p in SingletonScript<PlayerManager>.i.Players)
      {
        // A squared distance under 100 means within 10 units; the first match becomes the target
        // and the coroutine ends, so the target never changes afterward.
        if ((p.transform.position - transform.position).sqrMagnitude < 100f)
        {
          flyingTowardPlayer = p;
          flyTowardPlayerTime = 0f;
          yield break;
        }
      }

      yield return new WaitForSeconds(0.1f);
    }
  }

  public void SetValue (int val)
  {
    worth = val;

    // Worth is doubled under DoubleCoins, but the material follows the undoubled val: val 1 with
    // doubling gives worth 2 and still uses material 0.
    if (SingletonScript<CurrencyManager>.i.DoubleCoins)
    {
      worth = val * 2;
    }

    if (val == 1)
    {
      coinObject.GetComponent<Renderer>().material = valueMaterials[0];
    }
    else
    {
      coinObject.GetComponent<Renderer>().material = valueMaterials[1];
    }
  }

  void Update ()
  {
    if (!GetComponent<Rigidbody>().isKinematic)
    {
      // Once below y 3 the coin stops simulating physics and is pinned at 3, so this branch and
      // its impact sound run only once.
      if (transform.position.y < 3f)
      {
        GetComponent<Rigidbody>().isKinematic = true;
        transform.position = new Vector3(transform.position.x, 3f, transform.position.z);
        SingletonScript<AudioManager>.i.PlayClipAtPosition(impactClips[Random.Range(0, impactClips.Length)], transform.position, 1f, Random.Range(0.8f, 1.1f));
      }
    }

    // Maps height 0 to 12 onto 0 to 1; at y 6 percent is 0.5, and it scales the shadow up and
    // fades it toward half alpha as the coin rises.
    float percent = Mathf.Clamp01(Mathf.InverseLerp(0f, 12f, transform.position.y));
    shadowTransform.localScale = Vector3x.Berp(Vector3.one * 0.12f, Vector3.one * 0.6f, percent);
    shadowTransform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
    shadowTransform.rotation = Quaternion.LookRotation(Vector3.up);

    shadowTransform.GetComponent<Renderer>().material.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0.5f), Mathf.InverseLerp(0f, 12f, transform.position.y));

    if (flyingTowardPlayer != null)
    {
      // Speed ramps linearly from 0 to 20 units per second over 0.4 s and then stays at 20, since
      // Lerp clamps; at 0.2 s the coin moves at 10 units per second.
      float speed = Mathf.Lerp(0f, 20f, flyTowardPlayerTime / 0.4f) * Time.deltaTime;
      transform.position = Vector3.MoveTowards(transform.position, flyingTowardPlayer.HipsPosition(), speed);
      flyTowardPlayerTime += Time.deltaTime;
    }
  }

  void OnTriggerEnter (Collider trig)
  {
    if (trig.gameObject.layer == 8)
    {
      SingletonScript<GameManager>.i.GiveCoins(worth);
      collectCrumb.Play();

      SingletonScript<FlyingTextManager>.i.CreateCoinText(transform.position, worth);

      Destroy(gameObject);
    }
  }

  void newGameEvent (GameType type)
  {
    Destroy(gameObject);
  }
  
  void endGameEvent (EndGameType endGameType)
  {
    Destroy(gameObject);
  }
}
