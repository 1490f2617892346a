using System;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

/// <summary>
/// An action that scans a wide range around it and stores the results in a list in the context.
/// </summary>
[FriendlyName("Scan for Positions", "Scanning positions and storing them in the context")]
public sealed class ScanForPositions : ActionBase {
    [FriendlyName("Sampling Range", "How large a range points are sampled in, in a square with the entity in the center")]
    [ApexSerialization(defaultValue = 12.0f)]
	public float samplingRange = 12.0f;
	
	[ApexSerialization(defaultValue = 1.5f)]
	[FriendlyName("Sampling Density", "How much distance there is between individual samples")]
	public float samplingDensity = 1.5f;

    /// <summary>
    /// Action implementation
    /// </summary>
    public override void Execute(IAIContext context) {
        PlayerAIContext ctx = (PlayerAIContext)context;
        Player owner = ctx.player;

        ctx.sampledPositions.Clear();

        float halfRange = samplingRange * .5f;
        Vector3 pos = owner.position;
		
		// Work out Court Stuff!
		float courtWidth = Court.current.width;
		float courtDepth = Court.current.depth;
		
        // Grid centred on the player at ground height. 12 / 1.5 gives up to 8 × 8 = 64 points.
        // Points beyond half the court width or depth are dropped, so near a sideline the list
        // shrinks and can be empty.
        for (float x = -halfRange; x < halfRange; x += samplingDensity)
		{
            for (float z = -halfRange; z < halfRange; z += samplingDensity) 
			{
				Vector3 objectPos = new Vector3(pos.x + x, 0, pos.z + z);
				
				// Can't go here!
				if(objectPos.x > courtWidth / 2 || objectPos.x < -courtWidth / 2)
					continue;
				if(objectPos.z > courtDepth / 2 || objectPos.z < -courtDepth / 2)
					continue;
				
                ctx.sampledPositions.Add(objectPos);
			}
		}
    }
}
