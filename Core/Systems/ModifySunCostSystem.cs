/*
 * Applies a ModifySunCostEffect to its target's SunCost component as a pooled IntModifier, then
 * records the change in History. The cost is calculated before and after the modifier is added,
 * and the record stores the measured difference rather than the requested delta. The modifier
 * carries the effect's duration and group id, and RemoveModifySunCostSystem uses that group id to
 * find and remove it later.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class ModifySunCostSystem : EffectSystem
    {
        [Inject]
        public EntityModel Entities { private get; set; }
        [Inject]
        public History History { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public SunCostCalculator SunCostCalculator { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ModifySunCostEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(ModifySunCostEffect effect)
        {
            SunCost sunCost = Entities.GetEntityById(effect.TargetId).GetComponent<SunCost>();

            // The cost before modification is needed twice: as input to FloorDelta and as the
            // baseline for the recorded delta.
            int originalSunCost = SunCostCalculator.CalculateSunCost(sunCost);
            ModifySunCost(effect, originalSunCost, sunCost);

            // Measured through the calculator rather than copied from the effect, so any clamping
            // done by FloorDelta shows up in the record.
            int sunCostDelta = SunCostCalculator.CalculateSunCost(sunCost) - originalSunCost;
            RecordSunCostModified(effect, sunCostDelta);
        }

        private void ModifySunCost(ModifySunCostEffect modifySunCostEffect, int originalValue, SunCost sunCostComponent)
        {
            // FloorDelta receives the requested delta, the current cost and 0 as its last
            // argument, and its result becomes the amount the modifier actually adds.
            int additiveAmount = FloorDeltaCalculator.FloorDelta(modifySunCostEffect.SunCostDelta, originalValue, 0);

            IntModifier intModifier = Instances.Acquire<IntModifier>(false);
            // OriginalAmount keeps the requested delta even when AdditiveAmount differs from it
            // after flooring.
            intModifier.OriginalAmount = modifySunCostEffect.SunCostDelta;
            intModifier.AdditiveAmount = additiveAmount;
            intModifier.Duration = modifySunCostEffect.BuffDuration;
            // The group id tags this modifier so that a later RemoveModifySunCostEffect with the
            // same GroupId can match it.
            intModifier.GroupId = modifySunCostEffect.GroupId;
            sunCostComponent.SunCostValue.AddModifier(intModifier);
        }

        private void RecordSunCostModified(ModifySunCostEffect effect, int sunCostDelta)
        {
            ModifySunCostRecord record = History.AddRecord<ModifySunCostRecord>();
            record.TargetId = effect.TargetId;
            record.SourceId = effect.SourceId;
            record.EffectEntityId = effect.EffectEntityId;
            record.BuffDuration = effect.BuffDuration;
            // This is the measured delta from ProcessEffect, not the effect's SunCostDelta.
            record.SunCostDelta = sunCostDelta;
        }
    }
}
