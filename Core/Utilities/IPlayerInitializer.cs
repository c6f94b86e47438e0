/*
 * Sets up a player from their selection data and player config, and returns the resulting player
 * id data.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Annotations;
using BravoNor.Engine.Dtos;
using BravoNor.Core.Data;

namespace BravoNor.Core.Utilities
{
    public interface IPlayerInitializer
    {
        PlayerIdData InitializePlayer(PlayerSelectionData playerSelectionData, PlayerConfig playerConfig);
    }
}
