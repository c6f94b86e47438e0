namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Its drawn-card id and hand id both start at -1 until set.
    /// </summary>
    public class SuperblockPhaseStartEffect : Effect
    {
        public int DrawnCardId = -1;
        public int HandId = -1;
    }
}
