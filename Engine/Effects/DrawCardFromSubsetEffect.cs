namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Its hand and drawn-card ids start at -1; it also carries a Subset string.
    /// </summary>
    public class DrawCardFromSubsetEffect : Effect
    {
        public int HandId = -1;
        public string Subset;
        public int DrawnCardId = -1;
    }
}
