/*
 * Destroys this object on start unless a GameManager exists and the game is Hoops; otherwise keeps
 * it at height -5.55 every frame.
 */
using UnityEngine;

public class PlayerRing : MonoBehaviour
{
  void Awake ()
  {

  }

  void Start ()
  {
    if (FindObjectOfType(typeof(GameManager)) == null)
    {
      Destroy(gameObject);
      return;
    }

    if (SingletonScript<GameManager>.i.GameType != GameType.Hoops)
    {
      Destroy(gameObject);
      return;
    }
  }

  void LateUpdate ()
  {
    transform.position = new Vector3(transform.position.x, -5.55f, transform.position.z);
  }
}
