/*
 * Builds isolated injectors for simulated games. Each shares only the cross-context binder and
 * card data with the outer game. CreateSimulation copies AI configuration, scoring values, perf
 * tracking and the RNG provider from the outer game, sets system options from the Machine
 * faction's deck-stripping setting, seeds the game from the given RNG provider and installs the
 * headless local services. CreateSimulationForPrediction installs only the seeded game bindings
 * and the turn structure, with no AI bindings copied.
 */
using BravoNor.Core.Application;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Performance;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace BravoNor.Core.AI
{
    public class SimulatedGameSpawner
    {
        public static IInjector CreateSimulation(IInjector outerInjector, RngProvider rngProvider)
        {
            Injector simInjector = SetupInjector(outerInjector);

            // This must come before ShouldPlayByTheBook, which reads AiConfigurationFactory from
            // the simulation injector and would find no binding without the copy.
            AiBinder.AddBindingsFromOuterInjector(outerInjector, simInjector);
            bool shouldPlayByTheBook = ShouldPlayByTheBook(simInjector);
            // When deck stripping is enabled, the draw and hero-blocking systems are swapped and
            // unknown cards are stripped. An end-of-turn blocking system is added in either case.
            SystemBindingConfig config = new SystemBindingConfig {
                SwapDrawCardSystem = shouldPlayByTheBook,
                SwapHeroBlockingSystem = shouldPlayByTheBook,
                AddEndOfTurnBlockingSystem = true,
                StripUnknownCards = shouldPlayByTheBook,
                RngSeed = rngProvider.GetSeed(),
            };

            ExternalBindings bindings = BuildExternalBindings (outerInjector);
            GameBinder.AddConfiguredBindings(simInjector, bindings, config);

            AiBinder.AddHeadlessBindings (simInjector);
            return simInjector;
        }

        public virtual IInjector CreateSimulationForPrediction(IInjector outerInjector, RngProvider rngProvider)
        {
            Injector simInjector = SetupInjector(outerInjector);

            SystemBindingConfig config = new SystemBindingConfig {
                RngSeed = rngProvider.GetSeed(),
            };
            ExternalBindings bindings = BuildExternalBindings (outerInjector);
            GameBinder.AddConfiguredBindings(simInjector, bindings, config);
            GameBinder.AddTurnStructure(simInjector, false);

            return simInjector;
        }

        /// <summary>
        /// Both simulation builders reuse the outer game's card data provider and copier instead of
        /// creating their own.
        /// </summary>
        static ExternalBindings BuildExternalBindings (IInjector outerInjector)
        {
            return new ExternalBindings
            {
                CardDataProvider = outerInjector.binder.GetInstance<CardDataProvider>(),
                CardDataCopier = outerInjector.binder.GetInstance<CardDataCopier>(),
            };
        }

        /// <summary>
        /// The binding is checked first so a missing factory gives false instead of an injection
        /// error. Only the Machine faction's configuration decides the result.
        /// </summary>
        static bool ShouldPlayByTheBook(IInjector injector)
        {
            if (injector.binder.GetBinding<AiConfigurationFactory>() != null)
            {
                AiConfigurationFactory factory = injector.binder.GetInstance<AiConfigurationFactory>();
                AiConfiguration configuration = factory.GetAiConfigurationForFaction(FactionType.Machine);
                if (configuration != null && configuration.IsDeckStrippingEnabled())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A fresh strange injector whose binder points back to it through the injector property,
        /// with the outer cross-context binder attached when the outer binder supports one.
        /// </summary>
        public static Injector SetupInjector(IInjector outerInjector)
        {
            CrossContextInjectionBinder injectionBinder = new CrossContextInjectionBinder();
            
            ICrossContextInjectionBinder outerBinder = outerInjector.binder as ICrossContextInjectionBinder;
            if (outerBinder != null)
            {
                injectionBinder.CrossContextBinder = outerBinder.CrossContextBinder;
            }

            Injector simInjector = new Injector
            {
                binder = injectionBinder,
                reflector = new strange.extensions.reflector.impl.ReflectionBinder(),
                factory = new InjectorFactory(),
            };
            simInjector.binder.injector = simInjector;

            return simInjector;
        }
    }
}
