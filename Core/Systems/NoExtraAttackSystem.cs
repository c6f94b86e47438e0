/*
 * Cancels extra-attack-in-lane effects aimed at an entity that has the NoExtraAttacks grantable
 * ability. Each cancellation is logged to History with the target and the first valid source id
 * held by that ability.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class NoExtraAttackSystem : EffectSystem
	{
		[Inject] public EntityModel EntityModel { private get; set; }
		[Inject] public History History { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ExtraAttackInLaneEffect>(ProcessEffect);
		}

		private void ProcessEffect(Effect effect)
		{
			var target = EntityModel.GetEntityById(effect.TargetId);

			if (target.HasGrantableAbility<NoExtraAttacks>())
			{
				CancelExtraAttack(effect, target);
			}
		}

		private void CancelExtraAttack(Effect effect, Entity target)
		{
			effect.Cancel();

			RecordWasCancelled(target);
		}

		private void RecordWasCancelled(Entity target) 
		{
			var noExtraAttacks = target.GetComponent<NoExtraAttacks>();

			var record = History.AddRecord<ExtraAttackCancelledRecord>();
			record.TargetId = target.Id;
			// The source comes from the NoExtraAttacks component, not from the effect, so the
			// record names the blocker rather than whoever granted the extra attack.
			record.SourceId = noExtraAttacks.GetFirstValidSourceId();
		}
	}
}
