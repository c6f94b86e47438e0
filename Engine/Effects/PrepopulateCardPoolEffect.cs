namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Carries a NumCardsToCreate integer, which defaults to zero.
    /// </summary>
    public class PrepopulateCardPoolEffect : Effect
    {
        public int NumCardsToCreate;
    }
}
