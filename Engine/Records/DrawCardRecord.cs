using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Records
{
    public class DrawCardRecord : EffectIdsRecord
    {
        public CardIdData Card;
        public int CardId = -1;
        public int HandId = -1;
        public int DeckId = -1;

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
