/*
 * During the superblock phase, accepts only a play of the card drawn for that phase. It checks the
 * play against the SuperblockPhaseBlockingEffect that Peek returns from the effect collection.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
    public class SuperblockCardValidator : Validator, Poolable
    {
        [Inject]
        public EffectCollection Effects { private get; set; }

        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            SuperblockPhaseBlockingEffect superblockEffect = Effects.Peek() as SuperblockPhaseBlockingEffect;
            if (superblockEffect == null)
            {
                // We're not in the Superblock Phase, PlayCardService should handle failing validation, not this validator
                return true;
            }

            // For example, if the effect drew card 42, playing card 42 passes, while playing card
            // 17 adds PlaySuperblockCardFailureWrongCard and fails.
            bool success = superblockEffect.DrawnCardId == play.CardId;

            if (!success)
            {
                errors.Add(ServiceFailure.PlaySuperblockCardFailureWrongCard);
            }

            return success;
        }

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
        }
    }
}
