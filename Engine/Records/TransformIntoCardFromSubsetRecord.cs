/*
 * Extends EffectIdsRecord with lane id, order in lane and card data.
 */
namespace BravoNor.Engine.Records
{
    public class TransformIntoCardFromSubsetRecord : EffectIdsRecord
    {
        public int LaneId = -1;
        public int OrderInLane;
        public CardIdData Card;
    }
}
