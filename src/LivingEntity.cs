using UnityEngine;

/// <summary>
/// An abstract class that defines entities that live within our virtual world,
/// we can add various behaviors based on this in the future.
/// </summary>
public abstract class LivingEntity : Entity
{
	private LivingEntity _previous;
	private LivingEntity _next;
	
	/// <summary>
	/// Awake is private here; subclasses hook their startup through OnAwake.
	/// </summary>
	private void Awake() 
	{
		OnAwake();
	}
	
	protected virtual void OnAwake() {
		
	}
}
