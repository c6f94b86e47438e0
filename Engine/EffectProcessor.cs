namespace BravoNor.Engine
{
    public interface EffectProcessor
    {
        /// <summary>
        /// Can be passed to RegisterForAllEffects to receive every routed effect.
        /// </summary>
        void ProcessEffect(Effect effect);
    }
}
