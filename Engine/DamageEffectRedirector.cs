using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Makes an effect entity replace damage dealt to a valid target with its own effects.
    /// </summary>
    public class DamageEffectRedirector : Redirector
    {
    }
}
