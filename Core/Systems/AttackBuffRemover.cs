/*
 * Removes matching buffs from an entity's attack value through the inherited BuffRemover logic.
 * When the base class calls RecordBuffExpiration, it adds an attack-buff expiration record to the
 * injected History.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	public class AttackBuffRemover : BuffRemover
	{
		[Inject]
		public History History { private get; set; }

		/// <summary>
		/// Entities with no Attack component are left untouched and nothing is recorded.
		/// </summary>
		public void RemoveBuffsAndRecordInHistory(Entity entity, IntModifierMatcher matcher)
		{
			var attack = entity.GetComponent<Attack>();
			if(attack != null)
			{
				RemoveBuffsAndRecordInHistory(attack.AttackValue, entity, matcher);
		}
		}

		protected override void RecordBuffExpiration(Entity entity, int buffAmount)
		{
			var record = History.AddRecord<AttackBuffExpirationRecord>();
			record.EntityId = entity.Id;
			// The buff amount is stored unchanged as the attack delta.
			record.AttackDelta = buffAmount;
		}
	}
}
