/*
 * Holds a player id, -1 until set, the amount added and total sun.
 */
namespace BravoNor.Engine.Records
{
    public class SunCountIncrementedRecord : Record
    {
        public int PlayerId = -1;
        public int AmountIncremented;
        public int TotalSun;
    }
}
