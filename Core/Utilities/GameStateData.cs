/*
 * Snapshot of the game's current state, its end condition and the ids of the active and inactive
 * players.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class GameStateData
    {
        public GameState CurrentState;
        public GameOverState EndState;
        public readonly PlayerIdData ActivePlayerData = new PlayerIdData();
        public readonly PlayerIdData InactivePlayerData = new PlayerIdData();

        /// <summary>
        /// Returns null while the game has not ended; after that, the inactive player's guid is
        /// reported as the winner.
        /// </summary>
        public virtual string GetWinningPlayerGuid()
        {
            if (EndState == GameOverState.None)
            {
                return null;
            }
            return InactivePlayerData.PlayerId;
        }
    }
}
