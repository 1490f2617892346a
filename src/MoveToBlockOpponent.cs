using Apex.AI;
using Apex.Serialization;
using UnityEngine;

/// <summary>
/// An action that picks the position with the highest score and sets that as the move target position in the Brain.
/// </summary>
[FriendlyName("Move To Block Opponent", "Sets a move target based on the scorers and moves towards it")]
public sealed class MoveToBlockOpponent : ActionWithOptions<Vector3>
{	
	/// <summary>
	/// Execution
	/// </summary>
	/// <param name="context"></param>
	public override void Execute(IAIContext context) {
		PlayerAIContext ctx = (PlayerAIContext)context;
		var pos = GetBest(context, ctx.sampledPositions);
		
		// A zero vector counts as no pick, so the world origin itself can never become the block
		// target.
		if (pos.sqrMagnitude == 0f)
			return;
			
		Debug.DrawLine(ctx.player.transform.position, pos, Color.red, 0.8f);
		ctx.player.SetTarget (null, pos);
	}
}
