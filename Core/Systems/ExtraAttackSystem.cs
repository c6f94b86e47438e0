/*
 * Turns an ExtraAttackEffect into an ExtraAttackInLaneEffect when the target entity exists. The
 * new effect keeps the original source and target, takes the original context and is flagged to
 * attack as a fighter. It is queued after the current group, followed by state-check effects. A
 * missing target is ignored without cancelling.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class ExtraAttackSystem : EffectSystem
	{
		[Inject]
		public InstanceManager InstanceManager { private get; set; }

		[Inject]
		public EffectCollection EffectQueue { private get; set; }

		[Inject]
		public EntityModel Entities { private get; set; }

		[Inject]
		public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ExtraAttackEffect>(ProcessEffect);
		}

		public void ProcessEffect(ExtraAttackEffect effect)
		{
			Entity targetEntity = Entities.GetEntityById(effect.TargetId);
			if (targetEntity != null)
			{
				AddAttackEffect(effect);
			}
		}

		private void AddAttackEffect(Effect originalEffect)
		{
			var attackEffect = InstanceManager.Acquire<ExtraAttackInLaneEffect>();
			attackEffect.SourceId = originalEffect.SourceId;
			attackEffect.TargetId = originalEffect.TargetId;
			attackEffect.AttackAsFighter = true;
			attackEffect.Context.CopyFrom(originalEffect.Context);
			EffectQueue.AddAfterCurrentGroup(new Effect[] { attackEffect });
			// State checks are added after the attack effect is queued, so they follow the extra
			// attack.
			StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
		}
	}
}
