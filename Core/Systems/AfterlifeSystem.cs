/*
 * Lets an entity with the Afterlife ability survive being discarded from play once: it cancels the
 * discard, removes Afterlife and the death markers, and queues a return to hand in the current
 * effect group.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems
{
	public class AfterlifeSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public EffectCollection EffectCollection { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DiscardFromPlayEffect>(ProcessEffect);
		}

		public void ProcessEffect(DiscardFromPlayEffect effect)
		{
			var targetEntity = Model.GetEntityById(effect.TargetId);
			// The discard is cancelled before the entity is changed, so the entity does not leave
			// play. Afterlife is then removed so that a later discard goes through. The return
			// effect joins the current group and so resolves as part of the same step.
			if (targetEntity.HasGrantableAbility<Afterlife>())
			{
				effect.Cancel();
				targetEntity.RemoveComponent<Afterlife>();
				targetEntity.RemoveComponent<MarkedForDeath>();
				targetEntity.RemoveComponent<Dead>();
				var returnEffect = Instances.Acquire<ReturnToHandFromPlayEffect>(true);
				returnEffect.TargetId = effect.TargetId;
				EffectCollection.AddToCurrentGroup(returnEffect);
			}
		}

	}
}
