/*
 * Which side narrates a message, or None for no narrator.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Data
{
    [ExcludeFromCodeCoverage]
    public enum MessageNarrator
    {
        None            = 0,
        Plants          = 1,
        Zombies         = 2
    }
}
