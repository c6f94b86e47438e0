/*
 * Removes expired modifiers from a card's sun cost and records the resulting change in cost as a
 * ModifySunCostRecord.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	public class SunCostBuffRemover : BuffRemover
	{
		[Inject]
		public History History { private get; set; }

		public void RemoveBuffsAndRecordInHistory(Entity entity, IntModifierMatcher matcher)
		{
			var sunCost = entity.GetComponent<SunCost>();
			// Entities without a SunCost component are skipped.
			if (sunCost != null)
			{
				RemoveBuffsAndRecordInHistory(sunCost.SunCostValue, entity, matcher);
			}
		}

		protected override void RecordBuffExpiration(Entity entity, int buffAmount)
		{
			var record = History.AddRecord<ModifySunCostRecord>();
			record.TargetId = entity.Id;
			record.SunCostDelta = buffAmount;
		}
	}
}
