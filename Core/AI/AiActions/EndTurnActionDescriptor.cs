/*
 * Describes an end-turn AI action through a settable player id.
 */
namespace BravoNor.Core.AI.AiActions
{
    public interface EndTurnActionDescriptor
    {
        int PlayerId { get; set; }
    }
}
