using System;
using System.Collections.Generic;
using Apex.AI;

/// <summary>
/// An action that scans the game world for balls and stores them in the context
/// </summary>
[FriendlyName("Scan for Basketballs", "Scans the game world for enemies and stores them in the context")]
public sealed class ScanForBasketballs : ActionBase {
    /// <summary>
    /// Action implementation
    /// </summary>
    public override void Execute(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;

        // Cleared first so balls no longer in BallManager don't linger. Items are copied into the
        // context's own list.
        ctx.balls.Clear();
		
        foreach (Ball b in SingletonScript<BallManager>.i.Balls)
            ctx.balls.Add(b);
    }
}
