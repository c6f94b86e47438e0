/*
 * Registers the dependency-injection bindings that AI play relies on. AddBindings installs the
 * value calculators, the shared context and the phase strategies as singletons.
 * AddHeadlessBindings points every player service at its local implementation and runs players
 * through the AI behaviour runner, so a game can run with no outside input.
 * AddBindingsFromOuterInjector and CopyBinding let a simulation injector reuse chosen objects from
 * the real game rather than build its own. SimulatedGameSpawner calls these for each simulation it
 * creates.
 */
using strange.extensions.injector.api;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Core.Services;
using BravoNor.Engine.Performance;

namespace BravoNor.Core.AI
{
    public class AiBinder
    {
        /// <summary>
        /// Besides the interface-to-strategy bindings, each concrete strategy is also bound under
        /// its own type, so SimulatedGameRunner can ask for a specific one by type when it sets
        /// per-player overrides.
        /// </summary>
        public static void AddBindings(IInjector injector)
        {
            injector.binder.Bind<AiContext>().ToSingleton();
            injector.binder.Bind<MulliganValueCalculator>().ToSingleton();
            injector.binder.Bind<BoardStateValueCalculator>().ToSingleton();
            injector.binder.Bind<LocalCardInHandValueCalculator>().ToSingleton();
            injector.binder.Bind<OpponentCardInHandValueCalculator>().ToSingleton();
            injector.binder.Bind<FighterValueCalculator>().ToSingleton();

            injector.binder.Bind<SimulateAndScoreStrategyEnqueuer>().ToSingleton();
            injector.binder.Bind<RandomStrategyEnqueuer>().ToSingleton();
            injector.binder.Bind<SimulatedGameRunner>().ToSingleton();

            // SimulatedGameRunner casts the resolved AiStrategyDecider to
            // ManuallyConfiguredAiStrategyDecider, so swapping this binding to another decider
            // type would make that cast throw.
            injector.binder.Bind<AiStrategyDecider>().To<ManuallyConfiguredAiStrategyDecider>().ToSingleton();
            injector.binder.Bind<AiMulliganPhaseStrategy>().To<FindCardAiMulliganPhaseStrategy>().ToSingleton();
            // Two named bindings share the AiMainPhaseStrategy interface, so a caller must ask for
            // MainPhaseStrategyKeys.Main or MainPhaseStrategyKeys.Surprise to choose between them.
            injector.binder.Bind<AiMainPhaseStrategy>().To<SimulateAndScoreAiMainPhaseStrategy>().ToName(MainPhaseStrategyKeys.Main).ToSingleton();
            injector.binder.Bind<AiMainPhaseStrategy>().To<SimulateAndScoreAiSurprisePhaseStrategy>().ToName(MainPhaseStrategyKeys.Surprise).ToSingleton();

            injector.binder.Bind<AiSuperblockPhaseStrategy>().To<SimulateAndScoreAiSuperblockPhasePhaseStrategy>().ToSingleton();
            injector.binder.Bind<AiSelectTargetStrategy>().To<SimulateAndScoreAiSelectTargetStrategy>().ToSingleton();

            injector.binder.Bind<EndTurnAiMulliganPhaseStrategy>().ToSingleton();
            injector.binder.Bind<FindCardAiMulliganPhaseStrategy>().ToSingleton();

            injector.binder.Bind<EndTurnAiMainPhaseStrategy>().ToSingleton();
            injector.binder.Bind<PlayRandomCardOrEndTurnAiMainPhaseStrategy>().ToSingleton();
            injector.binder.Bind<SimulateAndScoreAiMainPhaseStrategy>().ToSingleton();
            injector.binder.Bind<SimulateAndScoreAiSurprisePhaseStrategy>().ToSingleton();

            injector.binder.Bind<KeepCardAiSuperblockPhasePhaseStrategy>().ToSingleton();
            injector.binder.Bind<SimulateAndScoreAiSuperblockPhasePhaseStrategy>().ToSingleton();

            injector.binder.Bind<SelectRandomTargetAiSelectTargetStrategy>().ToSingleton();
            injector.binder.Bind<SimulateAndScoreAiSelectTargetStrategy>().ToSingleton();

            injector.binder.Bind<AiActionExecutorFactory>().ToSingleton();
        }

        /// <summary>
        /// Replaces each player-facing service with a Local implementation and drives players with
        /// AiPlayerBehaviorRunner, so a simulated game advances entirely inside its own injector.
        /// </summary>
        public static void AddHeadlessBindings(IInjector injector)
        {
            injector.binder.Bind<PlayCardService>().To<LocalPlayCardService>().ToSingleton();
            injector.binder.Bind<EndTurnService>().To<LocalEndTurnService>().ToSingleton();
            injector.binder.Bind<PlaySuperblockCardService>().To<LocalPlaySuperblockCardService>().ToSingleton();
            injector.binder.Bind<EndSuperblockService>().To<LocalEndSuperblockService>().ToSingleton();
            injector.binder.Bind<SelectTargetService>().To<LocalSelectTargetService>().ToSingleton();
            injector.binder.Bind<MulliganService>().To<LocalMulliganService>().ToSingleton();
            injector.binder.Bind<EndMulliganService>().To<LocalEndMulliganService>().ToSingleton();
            injector.binder.Bind<PlayerBehaviorRunner>().To<AiPlayerBehaviorRunner>().ToSingleton();
        }

        /// <summary>
        /// The simulation receives the outer game's AI configuration, scoring values, performance
        /// tracker and RNG provider. Anything read from these inside the simulation therefore
        /// matches the real game.
        /// </summary>
        public static void AddBindingsFromOuterInjector(IInjector outerInjector, IInjector simulationInjector)
        {
            CopyBinding<AiConfigurationFactory>(outerInjector, simulationInjector);
            CopyBinding<AiGameStateScoringValues>(outerInjector, simulationInjector);
            CopyBinding<PerfTracker>(outerInjector, simulationInjector);
            CopyBinding<RngProvider>(outerInjector, simulationInjector);
        }

        /// <summary>
        /// Resolves T from the source injector once and binds that instance as a value in the
        /// target. Both injectors then return the same object, and the source must already be able
        /// to resolve T.
        /// </summary>
        public static void CopyBinding<T>(IInjector fromInjector, IInjector toInjector)
        {
            toInjector.binder.Bind<T>().ToValue(fromInjector.binder.GetInstance<T>());
        }
    }
}
