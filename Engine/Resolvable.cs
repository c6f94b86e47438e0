/*
 * An interface with a single parameterless Resolve method that returns nothing.
 */
namespace BravoNor.Engine
{
    public interface Resolvable
    {
        void Resolve();
    }
}
