/*
 * A Trigger subclass that adds no members of its own.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    public class SurprisePhaseStartTrigger : Trigger
    {
    }
}
