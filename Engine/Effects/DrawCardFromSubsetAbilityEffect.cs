namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Carries a DrawAmount integer and a Subset string, and no ids.
    /// </summary>
    public class DrawCardFromSubsetAbilityEffect : Effect
    {
        public int DrawAmount;
        public string Subset;
    }
}
