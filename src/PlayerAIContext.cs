using System.Collections.Generic;
using Apex.AI;
using UnityEngine;

/// <summary>
/// An implementation of IAIContext specific to entities.
/// </summary>
public sealed class PlayerAIContext : IAIContext {
    /// <summary>
    /// Creates a new AIContext for a player.
    /// </summary>
    /// <param name="entity"></param>
    public PlayerAIContext(Player entity) {
        // teammate has a private setter and is left null here. The lists are created once and
        // reused; the scan actions clear and refill them, so readers see only the latest scan.
        this.player = entity;
		teammate = null;
        opponents = new List<LivingEntity>();
		balls = new List<Ball>();
        sampledPositions = new List<Vector3>();
    }
	
	/// <summary>
	/// The Context's player that it holds.
	/// </summary>
	public Player player { get; private set; }
	
	/// <summary>
	/// The teammate that this context represents.
	/// </summary>
	public LivingEntity teammate { get; private set; }

	/// <summary>
	/// The potential opponents that the owner can detect.
	/// </summary>
	public List<LivingEntity> opponents { get; private set; }
	
	/// <summary>
	/// The potential balls that the owner can detect.
	/// </summary>
	public List<Ball> balls { get; private set; }

	/// <summary>
	/// The sampled positions. These can be used as actions/option scorers can use these to pick the next target position for a move action or similar.
	/// </summary>
	public List<Vector3> sampledPositions { get; private set; }
}
