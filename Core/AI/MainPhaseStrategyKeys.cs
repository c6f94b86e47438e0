/*
 * Keys telling the main phase apart from the surprise phase.
 */
namespace BravoNor.Core.AI
{
    public enum MainPhaseStrategyKeys
    {
        Main,
        Surprise
    }
}
