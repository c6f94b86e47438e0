/*
 * Turns a card entity into a string.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public interface CardEntityStringFormatter
    {
        string ConvertCard(Entity entity);
    }
}
