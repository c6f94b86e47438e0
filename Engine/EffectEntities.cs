using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// The ids of an entity's effect entities.
    /// </summary>
    public class EffectEntities : BaseComponent
    {
        public List<int> EntityIds = new List<int>();
    }
}
