namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Effect entities with the same AbilityGroupId form one ability.
    /// </summary>
    public class EffectEntityGrouping : BaseComponent
    {
        public int AbilityGroupId = -1;
    }
}
