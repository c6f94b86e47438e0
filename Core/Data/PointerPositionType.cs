/*
 * Whether a pointer is placed by coordinates, on a card, or on a fighter.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum PointerPositionType
    {
        Coordinates     = 0,
        Card            = 1,
        Fighter         = 2
    }
}
