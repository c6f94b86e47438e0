/*
 * Holds a lane id, -1 until set, and an asset id string.
 */
namespace BravoNor.Engine.Records
{
    public class CreateLaneRecord : Record
    {
        public int LaneId = -1;
        public string AssetId;
    }
}
