/*
 * Component holding a sun cost as a ModifiableInt, created up front.
 */
using BravoNor.Engine.Components.Data;

namespace BravoNor.Engine.Components
{
    public class SunCost : BaseComponent
    {
        public ModifiableInt SunCostValue = new ModifiableInt();
    }
}
