/*
 * Accepts a play only when its card is a fighter and the playing player's entity has a
 * CanPlayFighterInSurprisePhase component. Either failure adds the same
 * CannotPlayFighterInSurprisePhase error and returns false. The injected EntityModel and
 * CardTypeUtils do the lookups, and the validator keeps no per-play state, so returning it to the
 * pool resets nothing.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class CanPlayFighterInSurprisePhaseValidator : Validator, Poolable
    {
        [Inject] public EntityModel EntityModel { private get; set; }
        [Inject] public CardTypeUtils CardTypeUtils { private get; set; }

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            var playIsFighter = CardTypeUtils.IsFighterCard(play.CardId);
            if (!playIsFighter)
            {
                errors.Add(ServiceFailure.CannotPlayFighterInSurprisePhase);
                return false;
            }

            var playerEntity = EntityModel.GetEntityById(play.PlayerId);
            // A player id with no entity counts as lacking the component instead of throwing.
            var playerHasCanPlayFighterInSurprisePhase = playerEntity != null
                && playerEntity.HasComponent<CanPlayFighterInSurprisePhase>();
            if (!playerHasCanPlayFighterInSurprisePhase)
            {
                errors.Add(ServiceFailure.CannotPlayFighterInSurprisePhase);
            }
            return playerHasCanPlayFighterInSurprisePhase;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
