/*
 * Defines the shared entity contract of an id, a type tag, a GameObject and a position. Entity
 * reads and writes position through its transform.
 */
using UnityEngine;

public interface IEntity
{
	int id { get; set; }
	EntityType type { get; set; }
	GameObject gameObject { get; }
	Vector3 position { get; set; }
}

public enum EntityType
{
	Player,
	Item,
	Ball,
	Hoop
}

public abstract class Entity : MonoBehaviour, IEntity
{
	public int id { get; set; }
	public EntityType type { get; set; }
	
	public Vector3 position { 
		get { return transform.position; }
		set { transform.position = value; }
	}
	
	/// <summary>
	/// Explicit implementation returns the component's own gameObject.
	/// </summary>
	GameObject IEntity.gameObject {
		get { return gameObject; }
	}
}
