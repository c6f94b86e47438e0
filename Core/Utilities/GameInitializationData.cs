/*
 * Holds the player ids used at game setup.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class GameInitializationData
    {
        /// <summary>
        /// Readonly only fixes the list instance. Entries can still be added or removed.
        /// </summary>
        public readonly List<PlayerIdData> PlayerIds = new List<PlayerIdData>();
    }
}
