// Stands in for StrangeIoC's CrossContextInjectionBinder: CrossContext() bindings are also kept in
// CrossContextBinder, which several binders may share; a type not bound here is looked up there.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
    {
        public CrossContextInjectionBinder()
        {
            CrossContextBinder = new InjectionBinder();
        }

        public IInjectionBinder CrossContextBinder { get; set; }

        public override IInjectionBinding GetBinding(Type type, object name)
        {
            var binding = base.GetBinding(type, name);
            if (binding == null && CrossContextBinder != null)
            {
                binding = CrossContextBinder.GetBinding(type, name);
            }
            return binding;
        }

        internal override void RegisterCrossContext(InjectionBinding binding)
        {
            var shared = CrossContextBinder as InjectionBinder;
            if (shared != null)
            {
                shared.Add(binding);
            }
        }
    }
}
