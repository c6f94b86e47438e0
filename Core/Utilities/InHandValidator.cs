/*
 * Accepts a play only when its card is in the hand of the player making it, and otherwise adds
 * CardNotInHand to the errors. It keeps no per-use state, so returning it to the pool does
 * nothing.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
    public class InHandValidator : Validator, Poolable
    {
        [Inject] public EntityModel EntityModel { private get; set; }

        public void HandleReturnToPool (InstanceManager instanceManager)
        {
        }

        public bool Validate (Play play, PoolableList<ServiceFailure> errors)
        {
            Entity player = EntityModel.GetEntityById(play.PlayerId);
            bool isInHand = PlayerUtils.GetHandFromPlayer(player, EntityModel).CardIds.Contains(play.CardId);
            if (!isInHand)
            {
                errors.Add(ServiceFailure.CardNotInHand);
            }
            return isInHand;
        }
    }
}
