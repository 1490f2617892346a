/*
 * Option scorer base that gives subclasses a serialized, editable score value.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

public abstract class CustomScorer<T> : OptionScorerBase<T>
{
	[FriendlyName("Score", "How much this scorer can score at maximum")]
	[ApexSerialization]
	public float score = 0f;
}
