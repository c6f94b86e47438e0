/*
 * At TurnEndEffect, gets one sun increment from SunCountIncrementor and applies it to every entity
 * with a SunCounter. For each entity, the counter's modifiers are all activated and buffs matching
 * the expired-modifier matcher are removed. A permanent "turn" IntModifier for the increment is
 * then added and AmountUsed is reset to 0. A SunCountIncrementedRecord stores the increment, the
 * resulting available sun and the entity id.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
    public class SunCountSystem : EffectSystem
    {
        [Inject] public InstanceManager Instances { private get; set; }
        [Inject] public EntityFinder Finder { private get; set; }
        [Inject] public History History { private get; set; }
        [Inject] public SunCountIncrementor SunCountIncrementor { private get; set; }
        [Inject] public SunCountCalculator SunCountCalculator { private get; set; }
        [Inject] public SunCountBuffRemover BuffRemover { private get; set; }

        /// <summary>
        /// Both fields are created once per system instance and reused on every turn end; this
        /// query is not taken from the InstanceManager pool.
        /// </summary>
        private readonly EntityQuery SunCounterQuery = new HasComponentQuery(typeof(SunCounter));
        private readonly IntModifierMatcher EndOfTurnMatcher = new ExpiredIntModifierMatcher();

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
        }

        public void ProcessEffect(TurnEndEffect effect)
        {
            var sunAmountToIncrement = SunCountIncrementor.GetSunCountIncrement();
            IncrementAllSunCounters(sunAmountToIncrement);
        }

        private void IncrementAllSunCounters(int sunAmountToIncrement)
        {
            foreach(var sunCounterEntity in Finder.FindEntities(SunCounterQuery))
            {
                ResetAndIncrement(sunCounterEntity, sunAmountToIncrement);
            }
        }

        private void ResetAndIncrement(Entity entity, int sunAmountToIncrement)
        {
            var sunCounter = entity.GetComponent<SunCounter>();
            
            // Activation and buff removal run before the new modifier is added, so the matcher
            // sees the counter before this turn's increment exists.
            sunCounter.Amount.ActivateAllModifiers();
            BuffRemover.RemoveBuffs(entity, EndOfTurnMatcher);
            
            IncrementSunCount(sunCounter, entity.Id, sunAmountToIncrement);
        }
        
        private void IncrementSunCount(SunCounter sunCounter, int entityId, int sunAmountToIncrement)
        {
            var sunModifier = Instances.Acquire<IntModifier>();
            // OriginalAmount and AdditiveAmount both hold the increment; with an increment of 2,
            // the modifier adds 2.
            sunModifier.OriginalAmount = sunAmountToIncrement;
            sunModifier.AdditiveAmount = sunAmountToIncrement;
            // The modifier is permanent, so each turn's increment adds to the earlier ones.
            sunModifier.Duration = EffectDuration.Permanent;
            sunModifier.GroupId = "turn";
            
            sunCounter.Amount.AddModifier(sunModifier);
            // Spent sun is cleared at every turn end, so the TotalSun in the record is computed
            // after this reset.
            sunCounter.AmountUsed = 0;
            
            var record = History.AddRecord<SunCountIncrementedRecord>();
            record.AmountIncremented = sunAmountToIncrement;
            record.TotalSun = SunCountCalculator.GetAvailableSun(sunCounter);
            record.PlayerId = entityId;
        }
    }
}
