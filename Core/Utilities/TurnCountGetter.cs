/*
 * Finds every entity with a TurnCounter and returns the highest Count among them. It returns 0
 * when none exist. For example, counters of 3 and 5 give 5.
 */
using System.Linq;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
	public class TurnCountGetter
	{
		private static readonly EntityQuery TurnCounterQuery = new HasComponentQuery(typeof(TurnCounter));

		[Inject]
		public EntityFinder Finder { private get; set; }

		public virtual int GetTurnCount()
		{
			var counters = Finder.FindEntities(TurnCounterQuery);
			int turnCount = 0;
			foreach (var entity in counters)
			{
				var turnCounter = entity.GetComponent<TurnCounter>();
				turnCount = System.Math.Max(turnCount, turnCounter.Count);
			}
			return turnCount;
		}
	}
}
