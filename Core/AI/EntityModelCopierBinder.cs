/*
 * Picks the EntityModelCopier implementation from the binding config: the stripping copier when
 * StripUnknownCards is set, otherwise the full copier. Either one is bound as a singleton.
 */
using BravoNor.Core.Application;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class EntityModelCopierBinder
    {
        public static void BindEntityModelCopier(IInjector injector, SystemBindingConfig systemBindingConfig)
        {
            if (systemBindingConfig.StripUnknownCards)
            {
                injector.binder.Bind<EntityModelCopier>().To<StripEntityModelCopier>().ToSingleton();
            }
            else
            {
                injector.binder.Bind<EntityModelCopier>().To<FullEntityModelCopier>().ToSingleton();
            }
        }
    }
}
