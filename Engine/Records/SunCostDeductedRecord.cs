/*
 * Holds a player id, sun deducted, and whether it was for a facedown card.
 */
namespace BravoNor.Engine.Records
{
    public class SunCostDeductedRecord : Record
    {
        public int PlayerId = -1;
        public int SunAmountDeducted;
        public bool IsForFacedownCard;
    }
}
