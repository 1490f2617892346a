using System;
using System.Collections.Generic;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A scorer that scores positively if there is a ball without an owner within the range specified.
/// </summary>
public sealed class HasFreeBall : ContextualScorerBase {
    /// <summary>
    /// Not?
    /// </summary>
    [ApexSerialization(defaultValue = false)]
    public bool not = false;

    /// <summary>
    /// The range at which to consider balls.
    /// </summary>
    [ApexSerialization(defaultValue = 3f)]
    public float range = 3.0f;

    /// <summary>
    /// Score method
    /// </summary>
    public override float Score(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;
        List<Ball> balls = ctx.balls;

        for (int i = 0, n = balls.Count; i < n; i++)
        {
        	Ball b = balls[i];
			float sqrDist = (b.transform.position - ctx.player.position).sqrMagnitude;
        	
            // A ball counts only with no Owner and within range, compared squared: range 3 gives
            // 9. not inverts the result.
            if(b.Owner == null && sqrDist <= (range*range)) {
				if (not) {
					return 0f;
				} else {
					return score;
				}
			}
        }

        if (not) {
            return score;
        } else {
            return 0f;
        }
    }
}
