using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Core.Serialization;
using BravoNor.Core.AI;
using BravoNor.Core.Data;
using BravoNor.Core.Systems;
using BravoNor.Engine.Components;
using BravoNor.Core.AI.AiActions;

namespace BravoNor.Core.Services
{
    public interface DeckDataService
    {
        /// <summary>
        /// Retrieves a DeckData
        /// </summary>
        /// <param name="deckId">The deckId</param>
        /// <returns>The deck</returns>
        DeckData GetDeck(string deckId);
    }
}
