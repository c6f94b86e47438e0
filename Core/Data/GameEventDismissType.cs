/*
 * Ways a game event can be dismissed: tapping, playing, waiting, fighting or manually.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum GameEventDismissType
    {
        TapScreen       = 0,
        PlayNextCard    = 1,
        WaitForSeconds  = 2,
        TapFightButton  = 3,
        Manual          = 4
    }
}
