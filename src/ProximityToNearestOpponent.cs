using Apex.AI;
using Apex.Serialization;
using UnityEngine;

/// <summary>
/// An scorer that calculates a score for each position based on the distance to the nearest enemy.
/// </summary>
public sealed class ProximityToNearestOpponent : CustomScorer<Vector3>
{
	/// <summary>
	/// The range from the entity the optimal position is considered to be.
	/// </summary>
	[ApexSerialization]
	public float desiredRange = 8f;
	
	/// <summary>
	/// Apex Scorer Scoring function
	/// </summary>
	/// <param name="context"></param>
	/// <param name="position"></param>
	/// <returns></returns>
	public override float Score(IAIContext context, Vector3 position) {
		PlayerAIContext ctx = (PlayerAIContext)context;
		var opponents = ctx.opponents;
		int count = opponents.Count;
		
		if(count == 0)
			return 0f;
		
		Vector3 nearestPos = Vector3.zero;

		float minSqrDistance = float.MaxValue;

		for(int i = 0; i < count; i++)
		{
			LivingEntity other = opponents[i];
			float currSqrDistance = (position - other.position).sqrMagnitude;

			if(currSqrDistance < minSqrDistance)
			{
				minSqrDistance = currSqrDistance;
				nearestPos = other.position;
			}
		}
		
		// A nearest opponent standing exactly at the origin is treated as no opponent and scores
		// 0.
		if(nearestPos.sqrMagnitude == 0f)
			return 0f;
		
		float distance = (position - nearestPos).magnitude;
		
		// Peaks at score when exactly desiredRange away and loses one per unit off it. Score 5,
		// range 8, distance 11 gives 2.
		return Mathf.Max(0, score - Mathf.Abs(desiredRange - distance));
	}
}
