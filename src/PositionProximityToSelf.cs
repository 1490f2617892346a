using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public sealed class PositionProximityToSelf : CustomScorer<Vector3>
{
	/// <summary>
	/// How much each unit away from the target needed weighs in the calculation of the score.
	/// </summary>
	[ApexSerialization(defaultValue = 0.01f)]
	public float factor = 0.01f;

	public override float Score (IAIContext context, Vector3 position)
	{
		PlayerAIContext ctx = (PlayerAIContext)context;
		
		Player player = ctx.player;
		
		float magDist = (position - player.position).magnitude;
		
		// Falls off linearly with distance. With score 10 and factor 0.01, a point 4 units away
		// gives 0.06. Points beyond score units give 0.
		return Mathf.Max(0, (score - magDist)*factor);
	}
}
