/*
 * Anything that can be marked invalid through a single Invalidate call.
 */
namespace BravoNor.Core.Utilities
{
    public interface Invalidatable
    {
        void Invalidate();
    }
}
