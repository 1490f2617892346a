// Stand-in for the Apex Utility AI runtime (namespaces Apex.AI, Apex.Serialization): the base classes of the game's
// actions and scorers, and GetBest, which scores each option with the action's option scorers.
using System;
using System.Collections.Generic;

namespace Apex.AI
{
	public interface IAIContext { }

	public abstract class ActionBase
	{
		public abstract void Execute(IAIContext context);
	}

	public abstract class ContextualScorerBase
	{
		public float score;
		public abstract float Score(IAIContext context);
	}

	public abstract class OptionScorerBase<T>
	{
		public abstract float Score(IAIContext context, T option);
	}

	public abstract class ActionWithOptions<T> : ActionBase
	{
		public List<OptionScorerBase<T>> scorers = new List<OptionScorerBase<T>>();

		// The option whose scores, summed over the scorers, are highest (the first of equals), or the default
		// value when there is no option.
		protected T GetBest(IAIContext context, IList<T> options) {
			T best = default(T);
			float bestScore = float.NegativeInfinity;
			foreach (T option in options) {
				float sum = 0;
				foreach (OptionScorerBase<T> scorer in scorers) sum += scorer.Score(context, option);
				if (sum > bestScore) { bestScore = sum; best = option; }
			}
			return best;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class FriendlyNameAttribute : Attribute
	{
		public FriendlyNameAttribute(string name, string description) { }
	}
}

namespace Apex.Serialization
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ApexSerializationAttribute : Attribute
	{
		public object defaultValue { get; set; }
	}
}
