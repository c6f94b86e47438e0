namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an effect entity and links it to the card (or other entity) it belongs to.
    /// </summary>
    public class EffectEntity : BaseComponent
    {
        public int SourceId = -1;
    }
}
