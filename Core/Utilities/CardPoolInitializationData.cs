using System.Collections.Generic;
using BravoNor.Core.Annotations;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public struct CardPoolInitializationData
    {
        /// <summary>
        /// The player data to use when initializing the cards.
        /// </summary>
        public PlayerInitializationData PlayerData;

        /// <summary>
        /// The player entity related to the card pool.
        /// </summary>
        public Entity PlayerEntity;

        /// <summary>
        /// The card pool to initialize.
        /// </summary>
        public OrderedCardPool CardPool;

        /// <summary>
        /// The ordered list of card guids to set on the card pool.
        /// </summary>
        public IList<int> CardGuids;
    }
}
