/*
 * Play validator that refuses cards of type CardType while the top effect is of PhaseEffectType.
 * In any other phase it always passes, and it records InvalidZoneForCard when it refuses.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class CardPhaseBlackListValidator<CardType, PhaseEffectType> : Validator, Poolable
        where CardType : Component
        where PhaseEffectType : Effect
    {
        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public CardTypeUtils CardTypeUtils { private get; set; }

        /// <summary>
        /// Only Effects.Peek() is checked, so only the most recent effect decides the phase. The
        /// result is the negation of the type test: a CardType card returns false and adds one
        /// error, and any other card returns true.
        /// </summary>
        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            if (!(Effects.Peek() is PhaseEffectType))
            {
                return true;
            }

            bool result = CardTypeUtils.IsType<CardType>(play.CardId);
            if (result)
            {
                errors.Add(ServiceFailure.InvalidZoneForCard);
            }

            return !result;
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
