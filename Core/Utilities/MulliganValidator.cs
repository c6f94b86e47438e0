/*
 * Checks that a mulligan request names a card that still carries InitialDraw and is owned by the
 * requesting player. It returns a ServiceFailure code instead of throwing or adding to an error
 * list.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class MulliganValidator
    {
        [Inject]
        public EntityModel EntityModel { private get; set;}
        
        public virtual ServiceFailure ValidateMulligan(Engine.Dtos.Play data)
        {
            var entity = EntityModel.GetEntityById(data.CardId);
            if (!entity.HasComponent<InitialDraw>())
            {
                return ServiceFailure.InvalidMulligan;
            }
            
            var owner = entity.GetComponent<Owner>();
            // A card with no Owner component is treated as not belonging to the player.
            if (owner == null || owner.OwnerId != data.PlayerId)
            {
                return ServiceFailure.MulliganNotYours;
            }
            
            return ServiceFailure.NoError;
        }
    }
}
