/*
 * Describes a play-card AI action by holding a settable Play value.
 */
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions
{
    public interface PlayCardActionDescriptor
    {
        Play Play { get; set; }
    }
}
