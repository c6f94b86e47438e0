/*
 * Supplies a constant sun count increment of 1 on every call.
 */
namespace BravoNor.Core.Systems.Utilities
{
    public class FixedSunCountIncrementor : SunCountIncrementor
    {
        private const int SUN_COUNT_INCREMENT = 1;

        public int GetSunCountIncrement()
        {
            return SUN_COUNT_INCREMENT;
        }
    }
}
