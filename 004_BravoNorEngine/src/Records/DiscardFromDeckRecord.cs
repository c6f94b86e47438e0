using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DiscardFromDeckRecord : Record
    {
        public int CardId = -1;
        public int DeckId = -1;
        public int DiscardPileId = -1;
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;

        public void SetDataFromEffect(DiscardFromDeckEffect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
            CardId = effect.TargetId;
            DeckId = effect.DeckId;
            DiscardPileId = effect.DiscardPileId;
        }
    }
}
