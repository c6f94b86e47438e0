namespace BravoNor.Engine
{
    /// <summary>
    /// Processing waits on a blocking effect until a play resolves (or routing cancels) it.
    /// </summary>
    public abstract class BlockingEffect : Effect
    {
        public override bool IsBlocking
        {
            get { return true; }
        }
    }
}
