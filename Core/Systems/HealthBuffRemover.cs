/*
 * Removes expired max-health modifiers from an entity and records the resulting change. The change
 * is stored as a HealthBuffExpirationRecord keyed by the entity's id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	public class HealthBuffRemover : BuffRemover
	{
		[Inject]
		public History History { private get; set; }

		public void RemoveBuffsAndRecordInHistory(Entity entity, IntModifierMatcher matcher)
		{
			var health = entity.GetComponent<Health>();
			// Entities without Health are skipped, and nothing is recorded for them.
			if (health != null)
			{
				RemoveBuffsAndRecordInHistory(health.MaxHealth, entity, matcher);
			}
		}

		protected override void RecordBuffExpiration(Entity entity, int buffAmount)
		{
			var record = History.AddRecord<HealthBuffExpirationRecord>();
			record.EntityId = entity.Id;
			record.HealthDelta = buffAmount;
		}
	}
}
