/*
 * Turns the targets chosen for a SelectTargetEffect into concrete effects. The selected ids are
 * stored on the effect entity, and a query context is built with that entity as self.
 * EffectCreator then produces the effects, each one gets the selecting effect's context copied in,
 * and they are queued as one group keyed by the effect entity's id. The created list and the
 * context are both pooled and are returned once the group is queued.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	public class SelectTargetSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public EffectCreator EffectCreator { private get; set; }

		[Inject]
		public EffectCollection Effects { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public TriggeredEffectGrouper EffectGrouper { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<SelectTargetEffect>(ProcessEffect);
		}

		public void ProcessEffect(SelectTargetEffect effect)
		{
			Entity effectEntity = Model.GetEntityById(effect.EffectEntityId);
			CreateEffectsForTargets(effect, effectEntity);
		}

		private void CreateEffectsForTargets(SelectTargetEffect targetEffect, Entity effectEntity)
		{
			List<int> targetIds = targetEffect.GetTargetsAsList();
			// Targets are attached before any effects are created, so the entity passed to
			// EffectCreator already carries them.
			AddTargetsToEffectEntity(targetEffect, effectEntity, targetIds);

			EntityQueryContext context = targetEffect.ToEntityQueryContext(Instances);
			context.SetSelfIdFromEffectEntity(effectEntity);

			PoolableList<Effect> createdEffects = CreateEffects(targetEffect, effectEntity, context);
			EffectGrouper.AddGroup(Effects, createdEffects, effectEntity.Id);

			// Both pooled objects are returned only after AddGroup has consumed them; returning
			// either earlier would hand the pool objects that are still in use.
			Instances.Return(createdEffects);
			Instances.Return(context);
		}

		private PoolableList<Effect> CreateEffects(Effect originalEffect,
			Entity effectEntity,
			EntityQueryContext context)
		{
			PoolableList<Effect> createdEffects = EffectCreator.CreateEffects(effectEntity, context);
			for (int i = 0; i < createdEffects.Count; i++)
			{
				// Each created effect starts from the same context data as the selecting effect.
				createdEffects[i].Context.CopyFrom(originalEffect.Context);
			}

			return createdEffects;
		}

		private void AddTargetsToEffectEntity(SelectTargetEffect targetEffect,
			Entity effectEntity,
			IEnumerable<int> targetIds)
		{
			Targets targets = AddTargetsForPhase(targetEffect.Phase, effectEntity);
			targets.AddTargets(targetIds);
			targets.OrderInLane = targetEffect.OrderInLane;
		}

		private Targets AddTargetsForPhase(TargetingPhase phase, Entity effectEntity)
		{
			// Any phase other than Primary is stored as SecondaryTargets.
			if (phase == TargetingPhase.Primary)
			{
				return effectEntity.AddComponent<PrimaryTargets>();
			}

			return effectEntity.AddComponent<SecondaryTargets>();
		}
	}
}
