using System.Collections.Generic;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// For each effect value of a created effect (the key), the value it is copied from.
    /// </summary>
    public class EffectValueDescriptor : BaseComponent
    {
        public Dictionary<EffectValue, EffectValue> DestToSourceMap = new Dictionary<EffectValue, EffectValue>();
    }
}
