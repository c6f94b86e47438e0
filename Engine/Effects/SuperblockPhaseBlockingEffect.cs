namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// A BlockingEffect carrying a DrawnCardId, which defaults to -1.
    /// </summary>
    public class SuperblockPhaseBlockingEffect : BlockingEffect
    {
        public int DrawnCardId = -1;
    }
}
