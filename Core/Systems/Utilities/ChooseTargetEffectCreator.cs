/*
 * Builds the three-effect sequence that lets a player choose among targets. The sequence is a
 * phase-start effect, a blocking choose effect holding the targeting phase and a copy of the
 * context's effect data, and a phase-end effect. All three come from the pool and carry the same
 * source, owning player and effect entity ids. ShouldAddChooseTargetEffects gates this step: it
 * allows it only when the filter's selection type is ChooseTarget and more than one candidate
 * exists.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class ChooseTargetEffectCreator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }


        public bool ShouldAddChooseTargetEffects(TargetEntityFilter filter, ICollection<int> targets)
        {
            // With zero or one target there is nothing to choose, so this returns false even for
            // ChooseTarget filters.
            return filter.SelectionType == TargetSelectionType.ChooseTarget && targets.Count > 1;
        }

        public PoolableList<Effect> CreateChooseTargetEffects(Entity effectEntity, TargetingPhase phase, EntityQueryContext context)
        {
            int sourceId = effectEntity.GetComponent<EffectEntity>().SourceId;

            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            int playerId = GetOwnerPlayerIdForEffect(sourceId);

            ChooseTargetPhaseStartEffect phaseStart = Instances.Acquire<ChooseTargetPhaseStartEffect>();
            SetEffectContextValues(phaseStart, sourceId, playerId, effectEntity.Id);

            ChooseTargetBlockingEffect choose = Instances.Acquire<ChooseTargetBlockingEffect>();
            choose.Phase = phase;
            choose.Data.CopyFrom(context.EffectData);
            SetEffectContextValues(choose, sourceId, playerId, effectEntity.Id);

            ChooseTargetPhaseEndEffect phaseEnd = Instances.Acquire<ChooseTargetPhaseEndEffect>();
            SetEffectContextValues(phaseEnd, sourceId, playerId, effectEntity.Id);

            effects.Add(phaseStart);
            effects.Add(choose);
            effects.Add(phaseEnd);

            return effects;
        }

        private void SetEffectContextValues(Effect effect, int sourceId, int playerId, int effectEntityId)
        {
            effect.PlayerId = playerId;
            effect.SourceId = sourceId;
            effect.EffectEntityId = effectEntityId;
        }

        private int GetOwnerPlayerIdForEffect(int sourceId)
        {
            Entity sourceEntity = Model.GetEntityById(sourceId);
            if (sourceEntity == null)
            {
                // A missing source entity yields -1 as the player id instead of failing; a source
                // that does exist must have an Owner component.
                return -1;
            }
            return sourceEntity.GetComponent<Owner>().OwnerId;
        }
    }
}
