using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// Sorts entities that have Plants before those that do not. Two entities alike in that
    /// compare as 0.
    /// </summary>
    public class PlayerByDeckComparer : Comparer<Entity>
    {
        public override int Compare(Entity player1, Entity player2)
        {
            bool player1HasDeck = player1.HasComponent<Plants>();
            bool player2HasDeck = player2.HasComponent<Plants>();

            if (player1HasDeck == player2HasDeck)
            {
                return 0;
            }
            else if (!player1HasDeck)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
