/*
 * Supplies how much the sun count should increase by.
 */
namespace BravoNor.Core.Systems.Utilities
{
    public interface SunCountIncrementor
    {
        int GetSunCountIncrement();
    }
}
