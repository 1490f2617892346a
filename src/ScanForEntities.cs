using System;
using System.Collections.Generic;
using Apex.AI;

/// <summary>
/// An action that scans the game world for enemies and stores them in the context
/// </summary>
[FriendlyName("Scan for Entities", "Scans the game world for enemies and stores them in the context")]
public sealed class ScanForEntities : ActionBase {
    /// <summary>
    /// Action implementation
    /// </summary>
    public override void Execute(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;

        ctx.opponents.Clear();
		
        // Everyone except this player and the teammate counts as an opponent. List order follows
        // PlayerManager, and scorers that read opponents[0] depend on that order.
        foreach (var entity in SingletonScript<PlayerManager>.i.Players) {
			if(entity == ctx.player)
				continue;
			else if(entity == ctx.player.Teammate) 
			{
				continue;
			} else
            	ctx.opponents.Add(entity);
        }
    }
}
