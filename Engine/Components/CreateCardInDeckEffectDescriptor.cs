using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes adding AmountToCreate copies of the card CardGuid to each target player's deck, at the
    /// given position.
    /// </summary>
    public class CreateCardInDeckEffectDescriptor : EffectDescriptor
    {
        public int CardGuid = -1;
        public int AmountToCreate;
        public DeckPosition DeckPosition;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            CreateCardInDeckEffect effect = instances.Acquire<CreateCardInDeckEffect>();
            effect.CardGuid = CardGuid;
            effect.AmountToCreate = AmountToCreate;
            effect.DeckPosition = DeckPosition;
            return effect;
        }
    }
}
