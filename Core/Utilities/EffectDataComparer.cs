/*
 * Matches an effect by reading one integer from its data, selected by DataKey with 0 passed as
 * GetValue's second argument. It then compares that integer against ComparisonValue using
 * Operator.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
	[Serializable]
	public class EffectDataComparer : EffectComparer
	{
		public EffectValue DataKey;
		public StatComparisonOperator Operator;
		public int ComparisonValue;
		
		public bool Matches(Effect effect)
		{
			return Matches(effect.Data);
		}

		private bool Matches(EffectData data)
		{
			return StatComparisonEvaluator.CompareValue(data.GetValue((int)DataKey, 0), ComparisonValue, Operator);
		}
	}
}
