using System;
using System.Collections.Generic;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A scorer that scores positively if the Entity has any enemies that have a ball.
/// </summary>
public sealed class HasEnemiesInRangeWithBall : ContextualScorerBase {
    /// <summary>
    /// Not?
    /// </summary>
    [ApexSerialization(defaultValue = false)]
    public bool not = false;

    /// <summary>
    /// The range at which to consider enemies.
    /// </summary>
    [ApexSerialization(defaultValue = 3f)]
    public float range = 3.0f;

    /// <summary>
    /// Score method
    /// </summary>
    public override float Score(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;
        List<LivingEntity> opponents = ctx.opponents;

        // Returns as soon as any opponent within range holds a ball, compared squared: range 3
        // gives 9. Every opponent is cast to Player, and not inverts the result.
        for (int i = 0, n = opponents.Count; i < n; i++)
        {
            Player opponent = (Player)opponents[i];
            float sqrDist = (opponent.transform.position - ctx.player.position).sqrMagnitude;
            if(opponent.HoldingBall != null && sqrDist <= (range*range))
            {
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
