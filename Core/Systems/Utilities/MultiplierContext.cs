/*
 * Selects which stat a multiplier applies to: default, attack or health.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Systems.Utilities
{
    public enum MultiplierContext
    {
        Default = 0,
        Attack = 1,
        Health = 2
    }
}
