using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public sealed class OpponentSightToBasket : CustomScorer<Vector3>
{
	/// <summary>
	/// How much each unit away from the target needed weighs in the calculation of the score.
	/// </summary>
	[ApexSerialization(defaultValue = 0.01f)]
	public float factor = 0.01f;
	
	/// <summary>
	/// Counts only opponents[0] and only while he holds the ball. The score is the cosine between
	/// the direction to the position and the direction to his basket, clamped at 0, times factor.
	/// Directly in line gives factor; side-on gives 0.
	/// </summary>
	public override float Score (IAIContext context, Vector3 position)
	{
		PlayerAIContext ctx = (PlayerAIContext)context;
		
		var opponents = ctx.opponents;
		if(opponents.Count == 0)
			return 0f;
		
		Player opponent = (Player)opponents[0];
		Basket basket = opponent.TargetBasket;
		
		if(opponent.HoldingBall == null)
			return 0f;
		
		Vector3 toPosition = (position - opponent.transform.position).normalized;
		Vector3 toBasket = (basket.transform.position - opponent.transform.position).normalized;
		
		return Mathf.Max(0, Vector3.Dot(toPosition, toBasket))*factor;
	}
}
