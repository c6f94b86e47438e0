namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Carries only a Subset string, which is null until set.
    /// </summary>
    public class TransformIntoCardFromSubsetEffect : Effect
    {
        public string Subset;
    }
}
