/*
 * Effect matcher that compares the current turn count, on the left, with a fixed count, on the
 * right, using the stored operator. The effect itself is not inspected.
 */
using BravoNor.Engine;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
	public class TurnCountComparer : EffectComparer
	{
		private readonly TurnCountGetter TurnCounter;
		private readonly int TurnCount;
		private readonly StatComparisonOperator ComparisonOperator;

		public TurnCountComparer(TurnCountGetter turnCounter, int turnCount, StatComparisonOperator comparisonOperator)
		{
			TurnCounter = turnCounter;
			TurnCount = turnCount;
			ComparisonOperator = comparisonOperator;
		}

		public bool Matches(Effect effect)
		{
			return StatComparisonEvaluator.CompareValue(TurnCounter.GetTurnCount(), TurnCount, ComparisonOperator);
		}
	}
}
