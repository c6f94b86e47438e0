/*
 * Bind returns an EffectBinding that only remembers the binder, and nothing is created until
 * ToTrigger calls the private CreateSystem with both type arguments. CreateSystem asks the shared
 * factory for the system, builds a GenericEffectEntityFinder for the trigger, and injects the
 * finder before assigning it to the system.
 */
using BravoNor.Core.Systems;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application
{
    /// <summary>
    /// Ties an effect type to a trigger component: each Bind&lt;TEffect&gt;().ToTrigger&lt;TTrigger&gt;()
    /// creates, at once and through the shared factory, one TriggeredEffectSystem&lt;TEffect&gt; whose
    /// finder looks for effect entities carrying TTrigger.
    /// </summary>
    public class TriggeredEffectSystemBinder
    {
        private readonly EffectSystemFactory Factory;
        private readonly IInjector Injector;

        public TriggeredEffectSystemBinder(EffectSystemFactory factory, IInjector injector)
        {
            Factory = factory;
            Injector = injector;
        }

        public EffectBinding<TEffect> Bind<TEffect>() where TEffect : Effect
        {
            return new EffectBinding<TEffect>(this);
        }

        private void CreateSystem<TEffect, TTrigger>() where TEffect : Effect where TTrigger : Component
        {
            var system = Factory.CreateSystem<TriggeredEffectSystem<TEffect>>();
            var finder = new GenericEffectEntityFinder<TTrigger>();
            // The finder is made with new, so its injected members are filled here, before the
            // system is given it.
            Injector.Inject(finder);
            system.Finder = finder;
        }

        public class EffectBinding<TEffect> where TEffect : Effect
        {
            private readonly TriggeredEffectSystemBinder Binder;

            public EffectBinding(TriggeredEffectSystemBinder binder)
            {
                Binder = binder;
            }

            /// <summary>
            /// Only this call creates anything; an EffectBinding that is never finished leaves no
            /// system behind.
            /// </summary>
            public void ToTrigger<TTrigger>() where TTrigger : Component
            {
                Binder.CreateSystem<TEffect, TTrigger>();
            }
        }
    }
}
