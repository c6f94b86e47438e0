/*
 * Rejects a play when a fighter card without the Aquatic component targets any entity that carries
 * WaterTerrain; plays of non-fighter cards pass at once. Validation stops at the first offending
 * target, adds a single NonAquaticInWater failure to the caller's error list and returns false.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class AquaticValidator : Validator, Poolable
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }
        
        [Inject]
        public CardTypeUtils CardTypeUtils { private get; set; }
        
        public bool Validate(Engine.Dtos.Play play, PoolableList<ServiceFailure> errors)
        {
            // execute if played card is a fighter
            if (!CardTypeUtils.IsFighterCard(play.CardId))
            {
                return true;
            }
            
            // get fighter aquatic flag
            var card = EntityModel.GetEntityById(play.CardId);
            // A card id with no entity counts as non-aquatic, so such a play fails on any water
            // target.
            var isAquatic = card != null ? card.HasComponent<Aquatic>() : false;
            
            // check if any targets are water
            foreach (var targetId in play.Targets)
            {
                var target = EntityModel.GetEntityById(targetId);
                if (target == null)
                {
                    // Target ids with no entity are skipped and do not fail the play.
                    continue;
                }
                
                var isWater = target.HasComponent<WaterTerrain>();
                
                // if target is water and card is not aquatic return error
                if (isWater && !isAquatic)
                {
                    errors.Add(ServiceFailure.NonAquaticInWater);
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Empty because the validator's only state is its injected properties, so there is nothing
        /// per-play to clear.
        /// </summary>
        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
