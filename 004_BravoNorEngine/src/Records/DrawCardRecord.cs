using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DrawCardRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public CardIdData Card;
        public int CardId = -1;
        public int HandId = -1;
        public int DeckId = -1;

        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
        }

        /// <summary>Copies the ids of a draw; the drawn card id must already be on the effect.</summary>
        public void SetDataFromEffect(DrawCardEffect effect)
        {
            SetDefaultIdsFromEffect(effect);
            CardId = effect.DrawnCardId;
            HandId = effect.HandId;
            DeckId = effect.DeckId;
        }
    }
}
