/*
 * Fills an effect record from a DiscardFromDeckEffect: the default ids via SetDefaultIdsFromEffect
 * first, then the card id (the effect's target), deck and discard pile ids.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DiscardFromDeckRecord : EffectIdsRecord
    {
        public int CardId = -1;
        public int DeckId = -1;
        public int DiscardPileId = -1;

        public void SetDataFromEffect(DiscardFromDeckEffect effect)
        {
            SetDefaultIdsFromEffect(effect);
            CardId = effect.TargetId;
            DeckId = effect.DeckId;
            DiscardPileId = effect.DiscardPileId;
        }
    }
}
