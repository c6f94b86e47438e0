/*
 * Builds the full dependency graph for one game on a strange.extensions injector.
 * AddConfiguredBindings first registers the engine core, deserializers, shared helpers and
 * caller-supplied card data. It then hands the same injector to the specialised binders for
 * conditions, turn structure, entity copying, AI, effect systems, initializers and local services.
 * Most helpers are bound as singletons, so every consumer shares one instance; a few use To<T>()
 * alone and get a new instance at each injection. SystemBindingConfig sets the random seed, the
 * entity-model copier and which optional effect systems exist. AddTurnStructure is a separate
 * entry point that the caller invokes itself.
 */
using BravoNor.Core.AI;
using BravoNor.Core.AI.AiActions;
using BravoNor.Engine;
using BravoNor.Engine.Queries;
using BravoNor.Core.Services;
using BravoNor.Core.Systems;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application {
    /// <summary>
    /// Static-only; it keeps no state of its own, and every binding lives in the injector passed
    /// in.
    /// </summary>
    public class GameBinder {
        /// <summary>
        /// Order matters where a later binder injects objects straight away. EffectSystemBinder
        /// calls injector.Inject on its factory during this method, and that resolves against the
        /// bindings made by the calls above it.
        /// </summary>
        public static void AddConfiguredBindings(IInjector injector, ExternalBindings externalBindings,
                                        SystemBindingConfig systemBindingConfig) {
            // Runs first. It binds the injector to itself and the core engine singletons, which
            // most other bindings rely on.
            AddEngineBindings(injector);
            AddSerializationBindings(injector);
            AddBindingDependencies(injector, systemBindingConfig);
            // Binds the caller's card data objects before the specialised binders below run.
            AddExternalBindings(injector, externalBindings);
            ConditionEvaluatorBinder.AddBindings(injector);
            // Constructed without the surprise flag and only AddBindings is called; phases are
            // added separately through AddTurnStructure.
            new TurnStructureBinder(injector).AddBindings();
            EntityModelCopierBinder.BindEntityModelCopier(injector, systemBindingConfig);
            AiBinder.AddBindings(injector);
            // Receives the same SystemBindingConfig, which decides the optional hero blocking,
            // end-of-turn blocking and draw card systems.
            EffectSystemBinder.AddBindings(injector, systemBindingConfig);
            InitializerBinder.AddBindings(injector);
            LocalServiceBinder.AddBindings(injector);
        }

        private static void AddExternalBindings(IInjector injector, ExternalBindings externalBindings) {
            // ToValue binds the exact instances carried by ExternalBindings, so every consumer of
            // CardDataProvider or CardDataCopier shares the caller's object.
            injector.binder.Bind<CardDataProvider>().ToValue(externalBindings.CardDataProvider);
            injector.binder.Bind<CardDataCopier>().ToValue(externalBindings.CardDataCopier);
        }

        private static void AddSerializationBindings(IInjector injector) {
            DeserializationBinder.BindDeserializers(injector);
        }

        /// <summary>
        /// Not called from AddConfiguredBindings. It builds a second TurnStructureBinder, passes
        /// disableSurprises to its constructor, and calls AddPhases.
        /// </summary>
        public static void AddTurnStructure(IInjector injector, bool disableSurprises) {
            new TurnStructureBinder(injector, disableSurprises).AddPhases();
        }

        private static void AddEngineBindings(IInjector injector) {
            // Binding the injector to itself lets any injected class receive it, for example to
            // inject objects it creates with new.
            injector.binder.Bind<IInjector>().ToValue(injector);
            // ToSingleton means the first resolution creates the instance and later injections get
            // the same one.
            injector.binder.Bind<InstanceManager>().ToSingleton();
            injector.binder.Bind<EntityModel>().ToSingleton();
            injector.binder.Bind<EntityFinder>().ToSingleton();
            injector.binder.Bind<History>().ToSingleton();
            injector.binder.Bind<EffectRouter>().ToSingleton();
            injector.binder.Bind<EffectCollectionProcessor>().ToSingleton();
            // Anything that asks for EffectCollection receives the single shared EffectQueue.
            injector.binder.Bind<EffectCollection>().To<EffectQueue>().ToSingleton();
        }

        /// <summary>
        /// Only RngSeed is read from the config here.
        /// </summary>
        private static void AddBindingDependencies(IInjector injector, SystemBindingConfig bindingConfig) {
            // Bound with To<T>() and no ToSingleton, so each injection of GameStarter gets a new
            // instance; the same applies to the other To<T>()-only lines below.
            injector.binder.Bind<GameStarter>().To<GameStarter>();
            injector.binder.Bind<LocationFinder>().ToSingleton();
            injector.binder.Bind<TriggerValidator>().ToSingleton();
            injector.binder.Bind<AdditionalTargetValidator>().ToSingleton();
            injector.binder.Bind<EffectSourceValiator>().ToSingleton();
            injector.binder.Bind<EffectTargetValidator>().ToSingleton();
            injector.binder.Bind<EffectEntityValidator>().ToSingleton();
            injector.binder.Bind<DeckDataFinder>().ToSingleton();
            injector.binder.Bind<HealthBuffRemover>().ToSingleton();
            injector.binder.Bind<AttackBuffRemover>().ToSingleton();
            injector.binder.Bind<SunCostBuffRemover>().ToSingleton();
            injector.binder.Bind<SunCountBuffRemover>().ToSingleton();
            injector.binder.Bind<AttackCalculator>().ToSingleton();
            // Consumers of HealthCalculator receive one shared ComponentHealthCalculator.
            injector.binder.Bind<HealthCalculator>().To<ComponentHealthCalculator>().ToSingleton();
            injector.binder.Bind<BuffRecalculator>().ToSingleton();
            injector.binder.Bind<SunCountCalculator>().ToSingleton();
            injector.binder.Bind<SunCostCalculator>().ToSingleton();
            injector.binder.Bind<MultiplierCalculator>().ToSingleton();
            injector.binder.Bind<DeckModifier>().ToSingleton();
            injector.binder.Bind<SuperpowerPoolModifier>().ToSingleton();
            injector.binder.Bind<PooledCardRetriever>().ToSingleton();
            injector.binder.Bind<OrderedCardPoolUtils>().ToSingleton();
            injector.binder.Bind<HandModifier>().ToSingleton();
            injector.binder.Bind<LaneModifier>().ToSingleton();
            injector.binder.Bind<DiscardPileModifier>().ToSingleton();
            injector.binder.Bind<OneTimeEffectZoneModifier>().ToSingleton();
            injector.binder.Bind<CardInPlayDiscarder>().ToSingleton();
            injector.binder.Bind<DiscardPileRetriever>().ToSingleton();
            injector.binder.Bind<DeckRetriever>().ToSingleton();
            // One MtRandom is built here from RngSeed and bound as a value. Every class that
            // injects it draws from that one instance rather than from separate generators.
            injector.binder.Bind<MtRandom>().ToValue(new MtRandom(bindingConfig.RngSeed));
            // Consumers of SunCountIncrementor get the single FixedSunCountIncrementor.
            injector.binder.Bind<SunCountIncrementor>().To<FixedSunCountIncrementor>().ToSingleton();
            injector.binder.Bind<CardResetter>().ToSingleton();
            injector.binder.Bind<AttackResetter>().ToSingleton();
            injector.binder.Bind<HealthResetter>().ToSingleton();
            injector.binder.Bind<SunCostResetter>().ToSingleton();
            injector.binder.Bind<GrantableAbilityResetter>().ToSingleton();
            injector.binder.Bind<MarkerComponentResetter>().ToSingleton();
            injector.binder.Bind<PlayerBuilder>().To<PlayerBuilder>();
            injector.binder.Bind<PlayerFactory>().ToSingleton();
            injector.binder.Bind<PlayableLocationEntityFinder>().ToSingleton();
            injector.binder.Bind<PlayerEntityFinder>().ToSingleton();
            injector.binder.Bind<TargetEntityFinder>().ToSingleton();
            injector.binder.Bind<TriggeredEffectCollection>().ToSingleton();
            injector.binder.Bind<HeroBlockValidator>().ToSingleton();
            injector.binder.Bind<HeroBlockMeterModifier>().ToSingleton();
            injector.binder.Bind<MulliganValidator>().ToSingleton();
            injector.binder.Bind<TurnCountGetter>().ToSingleton();
            injector.binder.Bind<ScriptedPlayFinder>().ToSingleton();
            injector.binder.Bind<AiActionGenerator>().ToSingleton();
            injector.binder.Bind<AiActionQueue>().ToSingleton();
            injector.binder.Bind<EntityDestroyer>().ToSingleton();
            injector.binder.Bind<CreateCardValidator>().ToSingleton();
            injector.binder.Bind<CardFromSubsetFinder>().ToSingleton();
            injector.binder.Bind<DummyCardFactory>().ToSingleton();
            // Not a singleton, so every injection of EntityQueryContext gets its own instance.
            injector.binder.Bind<EntityQueryContext>().To<EntityQueryContext>();
            injector.binder.Bind<PlayerSorter>().ToSingleton();
            injector.binder.Bind<LocationSorter>().ToSingleton();
            injector.binder.Bind<EffectByTargetSorter>().To<EffectByTargetSorter>();
            injector.binder.Bind<EffectEntityByIdSorter>().To<EffectEntityByIdSorter>();
            injector.binder.Bind<TriggeredEffectTargetScoper>().ToSingleton();
            injector.binder.Bind<TriggeredEffectTargetChooser>().ToSingleton();
            injector.binder.Bind<TriggeredEffectAdditionalTargetFinder>().ToSingleton();
            injector.binder.Bind<SecondaryTargetContextSetter>().ToSingleton();
            injector.binder.Bind<KillerRecorder>().ToSingleton();
            injector.binder.Bind<PlayBuilder>().ToSingleton();
            injector.binder.Bind<SuperBlockEffectCollection>().ToSingleton();
            injector.binder.Bind<TargetableFighterChecker>().ToSingleton();
            injector.binder.Bind<RecordDataCopier>().ToSingleton();
            injector.binder.Bind<SpecialAbilityChecker>().ToSingleton();
            injector.binder.Bind<DiscardPileCleaner>().ToSingleton();
            // DamageCanceller is created per injection rather than shared.
            injector.binder.Bind<DamageCanceller>().To<DamageCanceller>();
            injector.binder.Bind<GameStateCopier>().ToSingleton();
            injector.binder.Bind<ValidatorFactory>().ToSingleton();
            // Requests for FindFailure resolve to one shared FailReasonFinder.
            injector.binder.Bind<FindFailure>().To<FailReasonFinder>().ToSingleton();
            injector.binder.Bind<FailReasonModel>().ToSingleton();
            injector.binder.Bind<PlayerUtils>().ToSingleton();
            injector.binder.Bind<PlayCardHelper>().ToSingleton();
            injector.binder.Bind<CombatEffectCreator>().ToSingleton();
            injector.binder.Bind<FighterDamageEffectCreator>().ToSingleton();
            injector.binder.Bind<CardEntityFactory>().ToSingleton();
            injector.binder.Bind<DeckFactory>().ToSingleton();
            injector.binder.Bind<CardTypeUtils>().ToSingleton();
            injector.binder.Bind<EffectEntityUtils>().ToSingleton();
            injector.binder.Bind<GameStateUtils>().ToSingleton();
            injector.binder.Bind<LaneCombatUtils>().ToSingleton();
            injector.binder.Bind<EntityUtils>().ToSingleton();
            injector.binder.Bind<MulliganCardFinder>().ToSingleton();
            injector.binder.Bind<DrawSuperpowerHelper>().ToSingleton();
            injector.binder.Bind<OpenLaneQuery>().To<OpenLaneQuery>();
            injector.binder.Bind<EffectCreator>().ToSingleton();
            injector.binder.Bind<PrimaryTargetEffectCreator>().ToSingleton();
            injector.binder.Bind<SecondaryTargetEffectCreator>().ToSingleton();
            injector.binder.Bind<EffectEntityConverter>().ToSingleton();
            injector.binder.Bind<EffectDescriptorConverter>().ToSingleton();
            injector.binder.Bind<ChooseTargetEffectCreator>().ToSingleton();
            injector.binder.Bind<ContinuousEffectApplier>().ToSingleton();
            injector.binder.Bind<ContinuousEffectRemover>().ToSingleton();
            injector.binder.Bind<ActiveTargetRemover>().ToSingleton();
            injector.binder.Bind<StateCheckEffectAdder>().ToSingleton();
            injector.binder.Bind<DefaultOwnerAssigner>().ToSingleton();
            injector.binder.Bind<EffectValueCopier>().ToSingleton();
            injector.binder.Bind<GrantableAbilityRemover>().ToSingleton();
            // Not a singleton: each consumer of TriggeredEffectGrouper gets a new
            // BookendedTriggeredEffectGrouper.
            injector.binder.Bind<TriggeredEffectGrouper>().To<BookendedTriggeredEffectGrouper>();
            injector.binder.Bind<DynamicDifficultyConfigMap>().ToSingleton();
            // EloCalculator resolves to one shared DefaultEloCalculator.
            injector.binder.Bind<EloCalculator>().To<DefaultEloCalculator>().ToSingleton();
            injector.binder.Bind<LossProccessor>().ToSingleton();
            // Clock is bound per injection, so classes that inject it do not share an instance.
            injector.binder.Bind<Clock>().To<Clock>();
        }
    }
}
