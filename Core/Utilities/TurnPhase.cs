/*
 * Identifies a turn by its number and whether it is the surprise phase.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public struct TurnPhase
    {
        public int TurnNumber;

        public bool IsSurprisePhase;
    }
}
