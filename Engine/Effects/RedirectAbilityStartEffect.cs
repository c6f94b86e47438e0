namespace BravoNor.Engine.Effects
{
    /// <summary>The ability start marker of a redirector entity.</summary>
    public class RedirectAbilityStartEffect : TriggeredAbilityStartEffect
    {
        public int OriginalSourceId = -1;
    }
}
