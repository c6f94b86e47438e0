using BravoNor.Engine.Effects;

namespace BravoNor.Engine
{
    /// <summary>
    /// Routes the effects of a collection one by one until it is empty or waits on a blocking effect
    /// that is neither resolved nor cancelled. A LoseEffect or ConcedeEffect at the front also stops it
    /// and stays there.
    /// </summary>
    public class EffectCollectionProcessor
    {
        [Inject]
        public EffectRouter Router { private get; set; }

        private bool Processing;

        public virtual void ProcessEffects(EffectCollection effects)
        {
            if (Processing)
            {
                return;
            }
            Processing = true;
            try
            {
                while (true)
                {
                    Effect effect = effects.Peek();
                    if (effect == null)
                    {
                        return;
                    }
                    if (!effects.CurrentEffectRouted)
                    {
                        effects.MarkCurrentEffectRouted();
                        Router.RouteEffect(effect);
                    }
                    if (effect is LoseEffect || effect is ConcedeEffect)
                    {
                        return;
                    }
                    if (effect.IsBlocking && !effect.IsResolved && !effect.IsCancelled)
                    {
                        return;
                    }
                    effects.Shift();
                }
            }
            finally
            {
                Processing = false;
            }
        }
    }
}
