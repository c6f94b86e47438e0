/*
 * Bundles an effect entity and its main target id with a sequence of secondary target ids and an
 * int secondary target context.
 */
using System.Collections.Generic;
using BravoNor.Core.Annotations;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public struct SecondaryTargetingData
    {
        public Entity EffectEntity;

        public int TargetId;

        public IEnumerable<int> SecondaryTargetids;

        public int SecondaryTargetContext;
    }
}
