using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes each target player drawing DrawAmount cards from their deck.
    /// </summary>
    public class DrawCardAbilityEffectDescriptor : EffectDescriptor
    {
        public int DrawAmount;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            DrawCardAbilityEffect effect = instances.Acquire<DrawCardAbilityEffect>();
            effect.DrawAmount = DrawAmount;
            return effect;
        }
    }
}
