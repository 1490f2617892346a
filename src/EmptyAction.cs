using Apex.AI;
using Apex.Serialization;
using UnityEngine;

/// <summary>
/// An action that does nothing.
/// </summary>
public sealed class EmptyAction : ActionBase {
	/// <summary>
	/// For tree branches that should be selected but act on nothing.
	/// </summary>
	public override void Execute(IAIContext context) {}
}
