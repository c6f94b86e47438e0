/*
 * Play validator that accepts only cards of type CardType while the top effect is of
 * PhaseEffectType. In any other phase it always passes, and it records InvalidZoneForCard when it
 * refuses.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class CardPhaseWhiteListValidator<CardType, PhaseEffectType> : Validator, Poolable
        where CardType : Component
        where PhaseEffectType : Effect
    {
        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public CardTypeUtils CardTypeUtils { private get; set; }

        /// <summary>
        /// Only Effects.Peek() is checked, so only the most recent effect decides the phase. In
        /// that phase a card that is not CardType returns false and adds one error, and a CardType
        /// card returns true with no error.
        /// </summary>
        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            if (!(Effects.Peek() is PhaseEffectType))
            {
                return true;
            }

            bool result = CardTypeUtils.IsType<CardType>(play.CardId);
            if (!result)
            {
                errors.Add(ServiceFailure.InvalidZoneForCard);
            }

            return result;
        }

        /// <summary>
        /// Holds no per-use state beyond injected properties, so there is nothing to reset on
        /// return to the pool.
        /// </summary>
        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
