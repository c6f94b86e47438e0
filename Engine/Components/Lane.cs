using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The fighters in a lane, per player and in order (order 0 is the front fighter), and the lane's
    /// environment.
    /// </summary>
    public class Lane : BaseComponent
    {
        public int CombatOrderIndex;
        public int EnvironmentId = -1;
        public bool CancelsEnvironmentOnPlay;
        // Parallel lists: FighterIds[i] belongs to FighterOwnerIds[i]; each player's fighters keep
        // their lane order.
        public List<int> FighterIds = new List<int>();
        public List<int> FighterOwnerIds = new List<int>();

        /// <summary>
        /// The players that have fighters in the lane, in the order they first placed one.
        /// </summary>
        public static List<int> GetPlayersInLane(Lane lane)
        {
            var playerIds = new List<int>();
            foreach (int ownerId in lane.FighterOwnerIds)
            {
                if (!playerIds.Contains(ownerId))
                {
                    playerIds.Add(ownerId);
                }
            }
            return playerIds;
        }

        /// <summary>
        /// The players that have a fighter in the lane, so that take part in its combat.
        /// </summary>
        public List<int> GetActivePlayers()
        {
            return GetPlayersInLane(this);
        }

        /// <summary>
        /// A new list of the player's fighters, front first; null when the player has none.
        /// </summary>
        public List<int> GetFightersForPlayer(int playerId)
        {
            List<int> fighters = null;
            for (int i = 0; i < FighterIds.Count; i++)
            {
                if (FighterOwnerIds[i] == playerId)
                {
                    if (fighters == null)
                    {
                        fighters = new List<int>();
                    }
                    fighters.Add(FighterIds[i]);
                }
            }
            return fighters;
        }

        public int GetNumFightersForPlayer(int playerId)
        {
            int count = 0;
            foreach (int ownerId in FighterOwnerIds)
            {
                if (ownerId == playerId)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Gives -1 when the player has no fighter in the lane.
        /// </summary>
        public int GetFrontFighterForPlayer(int playerId)
        {
            int index = FighterOwnerIds.IndexOf(playerId);
            return index == -1 ? -1 : FighterIds[index];
        }

        /// <summary>
        /// The fighter's position among its owner's fighters (0 is the front), or -1 when it is not in the lane.
        /// </summary>
        public int GetOrderInLane(int fighterId)
        {
            int index = FighterIds.IndexOf(fighterId);
            if (index == -1)
            {
                return -1;
            }
            int order = 0;
            for (int i = 0; i < index; i++)
            {
                if (FighterOwnerIds[i] == FighterOwnerIds[index])
                {
                    order++;
                }
            }
            return order;
        }

        /// <summary>
        /// Puts the card among the player's fighters at the placement's order, or behind them when the
        /// order is past their count, and gives the order it got.
        /// </summary>
        public int AddFighterForPlayer(LanePlacementData placement)
        {
            int order = 0;
            int insertAt = FighterIds.Count;
            for (int i = 0; i < FighterIds.Count; i++)
            {
                if (FighterOwnerIds[i] != placement.PlayerId)
                {
                    continue;
                }
                if (order == placement.OrderInLane)
                {
                    insertAt = i;
                    break;
                }
                order++;
            }
            FighterIds.Insert(insertAt, placement.CardId);
            FighterOwnerIds.Insert(insertAt, placement.PlayerId);
            return order;
        }

        /// <summary>
        /// Nothing happens when the card is not in the lane.
        /// </summary>
        public void RemoveFighter(int cardId)
        {
            int index = FighterIds.IndexOf(cardId);
            if (index != -1)
            {
                FighterIds.RemoveAt(index);
                FighterOwnerIds.RemoveAt(index);
            }
        }
    }
}
