namespace BravoNor.Engine
{
    /// <summary>
    /// One item drawn into a booster pack: a card id (a numeric string) or a hero id.
    /// </summary>
    public class BoosterPackContents
    {
        public string Id;
        public bool IsHero;
    }
}
