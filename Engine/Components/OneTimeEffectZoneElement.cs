/*
 * Ids of the one-time effect zones an entity is in.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    public class OneTimeEffectZoneElement : BaseComponent
    {
        public List<int> OneTimeEffectZoneIds = new List<int>();
    }
}
