namespace BravoNor.Engine
{
    /// <summary>
    /// Where a card goes: the lane, the player it fights for there, and its order in the lane.
    /// </summary>
    public class LanePlacementData
    {
        public int CardId = -1;
        public int LaneId = -1;
        public int PlayerId = -1;
        public int OrderInLane;

        public LanePlacementData()
        {
        }

        public LanePlacementData(int cardId, int laneId, int playerId, int orderInLane)
        {
            CardId = cardId;
            LaneId = laneId;
            PlayerId = playerId;
            OrderInLane = orderInLane;
        }
    }
}
