/*
 * Holds a lane id, -1 until set, and nothing else.
 */
namespace BravoNor.Engine.Records
{
    public class LaneCombatEndRecord : Record
    {
        public int LaneId = -1;
    }
}
