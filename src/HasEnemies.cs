using System;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A scorer that outputs a 'dumb' situation report as to whether we're looking at an enemy.
/// </summary>
public sealed class HasEnemies : ContextualScorerBase {
    /// <summary>
    /// Not?
    /// </summary>
    [ApexSerialization(defaultValue = false)]
    public bool not = false;

    /// <summary>
    /// Score method
    /// </summary>
    public override float Score(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;

        // Reads the last ScanForEntities result. Gives score when opponents exist; not inverts
        // this.
        if (ctx.opponents.Count == 0)
            return not ? score : 0;

        return not ? 0 : score;
    }
}
