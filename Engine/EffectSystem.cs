/*
 * Contract for a system that adds its own effect handlers to an EffectRouter.
 */
namespace BravoNor.Engine
{
    public interface EffectSystem
    {
        void RegisterEffectHandlers(EffectRouter router);
    }
}
