using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes creating the card CardGuid in each target lane, face down if asked.
    /// </summary>
    public class CreateCardEffectDescriptor : EffectDescriptor
    {
        public int CardGuid = -1;
        public bool ForceFaceDown;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            CreateCardEffect effect = instances.Acquire<CreateCardEffect>();
            effect.CardGuid = CardGuid;
            effect.ForceFaceDown = ForceFaceDown;
            return effect;
        }
    }
}
