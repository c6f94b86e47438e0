namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// AbilityGroupId starts at -1. Handlers for this type never see the derived
    /// RedirectAbilityStartEffect.
    /// </summary>
    public class TriggeredAbilityStartEffect : Effect
    {
        public int AbilityGroupId = -1;
    }
}
