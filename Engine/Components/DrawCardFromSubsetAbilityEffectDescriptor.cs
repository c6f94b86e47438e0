using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes each target player drawing DrawAmount new random usable cards tagged Subset.
    /// </summary>
    public class DrawCardFromSubsetAbilityEffectDescriptor : EffectDescriptor
    {
        public int DrawAmount;
        public string Subset;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            DrawCardFromSubsetAbilityEffect effect = instances.Acquire<DrawCardFromSubsetAbilityEffect>();
            effect.DrawAmount = DrawAmount;
            effect.Subset = Subset;
            return effect;
        }
    }
}
