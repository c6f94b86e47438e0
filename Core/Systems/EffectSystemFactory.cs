/*
 * Creates effect systems, fills their injected properties, then registers their handlers with the
 * shared router.
 */
using strange.extensions.injector.api;
using BravoNor.Engine;

namespace BravoNor.Core.Systems
{
	public class EffectSystemFactory
	{
		//--------------------- Properties ------------------------------

		[Inject]
		public IInjector Injector { private get; set; }

		[Inject]
		public EffectRouter Router { private get; set; }
        
		//--------------------- Methods ---------------------------------

		public virtual T CreateSystem<T>() where T : class, EffectSystem, new()
		{
			T system = new T();
			// Injection must happen before registration so that the dependencies are set before
			// the router can invoke a handler.
			Injector.Inject(system);
			system.RegisterEffectHandlers(Router);

			return system;
		}
	}
}
