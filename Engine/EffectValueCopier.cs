using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine
{
    /// <summary>
    /// Carries values of the triggering effect over to a created one, as the effect entity's
    /// EffectValueDescriptor maps them (destination value from source value).
    /// </summary>
    public class EffectValueCopier
    {
        /// <summary>
        /// An entity without a descriptor copies nothing; a source value that is not set reads as 0.
        /// </summary>
        public virtual void CopyValues(Entity effectEntity, EffectData sourceData, Effect effect)
        {
            EffectValueDescriptor descriptor = effectEntity.GetComponent<EffectValueDescriptor>();
            if (descriptor == null)
            {
                return;
            }
            foreach (KeyValuePair<EffectValue, EffectValue> entry in descriptor.DestToSourceMap)
            {
                effect.Data.SetValue((int)entry.Key, sourceData.GetValue((int)entry.Value, 0));
            }
        }
    }
}
