/*
 * Whether a hero is chosen in advance or picked by the player.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum HeroSelectionMode
    {
        PreSelected     = 0,
        PlayerChoice    = 1
    }
}
