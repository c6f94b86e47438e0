/*
 * Comparison results for priority ordering: negative sorts as higher priority, positive as lower.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System;

namespace BravoNor.Core.Systems
{
    public struct Comparison
    {
        public const int HIGHER_PRIORITY = -1;
        public const int SAME_PRIORITY   = 0;
        public const int LOWER_PRIORITY   = 1;
    }
}
