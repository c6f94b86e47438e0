using BravoNor.Engine.Dtos;

// At the moment this doesn't have any additional fields of its own, but it exists so that later we can make
// decisions about player selection skipping based on actual player vs AI player
namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Adds nothing yet; the subtype lets callers tell AI players from real ones.
    /// </summary>
    public class AiPlayerSelectionData : PlayerSelectionData
    {
    }
}
