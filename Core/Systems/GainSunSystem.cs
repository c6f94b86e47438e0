/*
 * Applies a sun gain to the target's SunCounter as a modifier rather than by changing the count
 * directly. FloorDeltaCalculator turns the requested amount, the currently available sun and 0
 * into the delta stored as AdditiveAmount, while OriginalAmount keeps the requested amount.
 * Duration, activation time and group id are carried from the effect onto the modifier. Only
 * Immediate gains write a GainSunRecord.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class GainSunSystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public History History { private get; set; }

        [Inject]
        public SunCountCalculator SunCountCalculator { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<GainSunEffect>(ProcessEffect);
        }

        private void ProcessEffect(GainSunEffect effect)
        {
            var sunCounter = GetSunCounter(effect.TargetId);
            // Targets that do not exist, or that lack a SunCounter, are ignored, and no modifier
            // or record is created for them.
            if (sunCounter != null)
            {
                int sunToAdd = AddSun(effect, sunCounter);
                // Gains with any other activation time still add the modifier but leave no record
                // here.
                if (effect.ActivationTime == ActivationTime.Immediate)
                    RecordSunAdded(effect, sunCounter, sunToAdd);
            }
        }

        private SunCounter GetSunCounter(int entityId)
        {
            var entity = Model.GetEntityById(entityId);
            if (entity == null) return null;

            return entity.GetComponent<SunCounter>();
        }

        private int AddSun(GainSunEffect effect, SunCounter sunCounter)
        {
            int availableSun = SunCountCalculator.GetAvailableSun(sunCounter);
            // This delta, not effect.Amount, is the value the modifier adds and the value this
            // method returns for the record.
            int deltaAmount = FloorDeltaCalculator.FloorDelta(effect.Amount, availableSun, 0);

            var modifier = Instances.Acquire<IntModifier>(false);
            modifier.OriginalAmount = effect.Amount;
            modifier.Duration = effect.Duration;
            modifier.AdditiveAmount = deltaAmount;
            modifier.ActivationTime = effect.ActivationTime;
            modifier.GroupId = effect.GroupId;
            sunCounter.Amount.AddModifier(modifier);

            return deltaAmount;
        }

        private void RecordSunAdded(GainSunEffect effect, SunCounter sunCounter, int amountIncremented)
        {
            var record = History.AddRecord<GainSunRecord>();
            record.AmountIncremented = amountIncremented;
            // Read after the modifier has been added, so it is the available sun after this gain.
            // AttemptedAmountIncremented keeps the requested amount, so the two recorded amounts
            // can differ when the delta is smaller.
            record.AvailableSun = SunCountCalculator.GetAvailableSun(sunCounter);
            record.EffectEntityId = effect.EffectEntityId;
            record.SourceId = effect.SourceId;
            record.TargetId = effect.TargetId;
            record.AttemptedAmountIncremented = effect.Amount;
        }
    }
}
