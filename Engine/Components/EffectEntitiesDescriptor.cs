using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The effect entities of a card as loaded from data; deserialization turns it into EffectEntities.
    /// </summary>
    public class EffectEntitiesDescriptor : BaseComponent
    {
        public List<Entity> Entities = new List<Entity>();
    }
}
