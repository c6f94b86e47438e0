/*
 * At turn end, strips expired buffs in two passes. Entities matched by ModifiedHealthQuery go
 * through HealthBuffRemover, then entities matched by ModifiedAttackQuery go through
 * AttackBuffRemover. Both passes hand the removers the same ExpiredIntModifierMatcher to decide
 * which modifiers go, and both ask them to record the removals in History.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	public class EndOfTurnBuffRemovalSystem : EffectSystem
	{
		private readonly EntityQuery HealthQuery = new ModifiedHealthQuery();
		private readonly EntityQuery AttackQuery = new ModifiedAttackQuery();
		/// <summary>
		/// One matcher instance is shared by every entity and by both buff kinds.
		/// </summary>
		private readonly IntModifierMatcher ExpiredBuffMatcher = new ExpiredIntModifierMatcher();

		[Inject]
		public EntityFinder EntityFinder { private get; set; }

		[Inject]
		public AttackBuffRemover AttackBuffRemover { private get; set; }

		[Inject]
		public HealthBuffRemover HealthBuffRemover { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
		}

		public void ProcessEffect(TurnEndEffect effect)
		{
			// Health buffs are handled before attack buffs. Each pass runs its own query, so an
			// entity with both kinds is visited once in each pass.
			RemoveHealthBuffs();
			RemoveAttackBuffs();
		}

		private void RemoveHealthBuffs()
		{
			IList<Entity> entities = EntityFinder.FindEntities(HealthQuery);
			foreach (Entity entity in entities)
			{
				HealthBuffRemover.RemoveBuffsAndRecordInHistory(entity, ExpiredBuffMatcher);
			}
		}

		private void RemoveAttackBuffs()
		{
			IList<Entity> entities = EntityFinder.FindEntities(AttackQuery);
			foreach (Entity entity in entities)
			{
				AttackBuffRemover.RemoveBuffsAndRecordInHistory(entity, ExpiredBuffMatcher);
			}
		}
	}
}
