/*
 * Extends EffectIdsRecord with card data, order in lane and a face-down flag.
 */
namespace BravoNor.Engine.Records
{
    public class CreateCardInLaneRecord : EffectIdsRecord
    {
        public CardIdData Card;
        public int OrderInLane;
        public bool IsFaceDown;
    }
}
