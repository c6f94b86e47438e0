namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Its superpower pool id and hand id both default to -1.
    /// </summary>
    public class DrawCardFromSuperpowerPoolEffect : Effect
    {
        public int SuperpowerPoolId = -1;
        public int HandId = -1;
    }
}
