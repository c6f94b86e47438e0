/*
 * Registers the game's effect-processing systems in a fixed sequence through one injected
 * EffectSystemFactory. AddBindings builds the factory and injects it, then AddSystems creates each
 * system type with CreateSystem. Along the way, small helpers read SystemBindingConfig to add,
 * omit or substitute particular systems at set points in the sequence. A
 * TriggeredEffectSystemBinder shares the same factory and injector and pairs effect types with
 * trigger types. One pairing sits early in the sequence; the rest sit just before the two queuing
 * systems that close it. DamageEffectRedirectorSystem is the only system given extra wiring after
 * creation: a separately injected finder.
 */
using BravoNor.Core.Systems;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Systems.Utilities;
using strange.extensions.injector.api;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Application {
    /// <summary>
    /// Holds no state; everything is static, so each AddBindings call starts from a new factory and
    /// repeats the whole registration.
    /// </summary>
    public class EffectSystemBinder {
        /// <summary>
        /// The factory is created with new rather than resolved, so injector.Inject is needed to
        /// fill its injected members before the first CreateSystem call. Inject resolves against
        /// whatever is bound at that moment, so the injector should already carry the bindings the
        /// factory depends on.
        /// </summary>
        public static void AddBindings(IInjector injector, SystemBindingConfig systemBindingConfig) {
            var factory = new EffectSystemFactory();
            injector.Inject(factory);
            AddSystems(factory, injector, systemBindingConfig);
        }

        /// <summary>
        /// Statements run top to bottom, and the conditional helpers are called in between specific
        /// CreateSystem calls. Any system a helper adds therefore lands at a fixed position among
        /// its neighbours. Moving a helper call changes where its system appears in the factory's
        /// sequence.
        /// </summary>
        private static void AddSystems(EffectSystemFactory factory, IInjector injector, SystemBindingConfig systemBindingConfig) {
            // Shares this call's factory and injector, so systems it creates for effect/trigger
            // pairs go through the same factory as the plain systems.
            var triggeredSystemFactory = new TriggeredEffectSystemBinder(factory, injector);
            factory.CreateSystem<EffectValidationSystem>();
            factory.CreateSystem<ChooseTargetPhaseValidationSystem>();
            factory.CreateSystem<NoExtraAttackSystem>();
            factory.CreateSystem<EffectEntityTriggeredSystem>();
            // The only effect/trigger pairing made before StateCheckSystem; every other Bind call
            // comes after the last plain system and just before the queuing systems.
            triggeredSystemFactory.Bind<DiscardFromPlayEffect>().ToTrigger<DiscardFromPlayTrigger>();
            factory.CreateSystem<StateCheckSystem>();
            factory.CreateSystem<TriggeredEffectHistorySystem>();
            factory.CreateSystem<RedirectedDamageEffectSystem>();
            factory.CreateSystem<MultiplierSystem>();
            factory.CreateSystem<EffectValueValidationSystem>();
            factory.CreateSystem<StartGameSystem>();
            factory.CreateSystem<MoveCardToTopOfDeckSystem>();
            factory.CreateSystem<CreateCardSystem>();
            factory.CreateSystem<CreateCardInDeckSystem>();
            factory.CreateSystem<DrawCardFromSubsetSystem>();
            factory.CreateSystem<TransformIntoCardFromSubsetSystem>();
            factory.CreateSystem<MinHealthSystem>();
            factory.CreateSystem<DamageImmunitySystem>();
            factory.CreateSystem<ArmorSystem>();
            factory.CreateSystem<HeroWillDieSystem>();
            // Creates DamageEffectRedirectorSystem right after HeroWillDieSystem and before the
            // optional hero blocking system.
            AddDamageEffectRedirectorSystem(factory, injector);
            // When SwapHeroBlockingSystem is true, nothing is created at this point.
            BindHeroBlockingSystem(factory, systemBindingConfig);
            factory.CreateSystem<EndOfTurnBuffRemovalSystem>();
            factory.CreateSystem<EndOfTurnAbilityRemovalSystem>();
            // Adds EndOfTurnBlockForAiSystem after the two end-of-turn removal systems, but only
            // when AddEndOfTurnBlockingSystem is set.
            BindEndOfTurnBlockingSystem(factory, systemBindingConfig);
            factory.CreateSystem<ShuffleDecksAtStartOfGameSystem>();
            factory.CreateSystem<ShuffleSuperpowerPoolsAtStartOfGameSystem>();
            factory.CreateSystem<PrepopulateCardPoolSystem>();
            factory.CreateSystem<DrawHandSystem>();
            factory.CreateSystem<MarkInitialDrawSystem>();
            factory.CreateSystem<MulliganPhaseSystem>();
            factory.CreateSystem<DrawInitialSuperpowerSystem>();
            factory.CreateSystem<TurnCountSystem>();
            factory.CreateSystem<TurnSystem>();
            factory.CreateSystem<MessageSystem>();
            factory.CreateSystem<TurnTimerSystem>();
            factory.CreateSystem<TurnInterruptTimerSystem>();
            factory.CreateSystem<StartMulliganTimerSystem>();
            factory.CreateSystem<EndMulliganTimerSystem>();
            factory.CreateSystem<RevealPhaseSystem>();
            factory.CreateSystem<RevealSystem>();
            factory.CreateSystem<SunCountSystem>();
            factory.CreateSystem<GainSunSystem>();
            factory.CreateSystem<DrawCardsEachTurnSystem>();
            factory.CreateSystem<DieOnDrawSystem>();
            // Exactly one of DrawCardSystem or DummyDrawCardSystem is created here, between
            // DieOnDrawSystem and DrawCardFromSuperpowerPoolSystem.
            BindDrawCardSystem(factory, systemBindingConfig);
            factory.CreateSystem<DrawCardFromSuperpowerPoolSystem>();
            factory.CreateSystem<ShuffleCardPoolSystem>();
            factory.CreateSystem<MulliganSystem>();
            factory.CreateSystem<EndMulliganSystem>();
            factory.CreateSystem<DeductSunCostOnPlaySystem>();
            factory.CreateSystem<PlayFighterToLanesSystem>();
            factory.CreateSystem<PlayEnvironmentToLaneSystem>();
            factory.CreateSystem<PlayOneTimeEffectSystem>();
            factory.CreateSystem<SelectTargetSystem>();
            factory.CreateSystem<DestroyCardSystem>();
            factory.CreateSystem<DrawCardAbilitySystem>();
            factory.CreateSystem<BuffSystem>();
            factory.CreateSystem<RemoveBuffSystem>();
            factory.CreateSystem<SlowSystem>();
            factory.CreateSystem<UnslowSystem>();
            factory.CreateSystem<HealSystem>();
            factory.CreateSystem<ModifySunCostSystem>();
            factory.CreateSystem<RemoveModifySunCostSystem>();
            factory.CreateSystem<ReturnCardToPlayersDeckSystem>();
            factory.CreateSystem<CreateLaneSystem>();
            factory.CreateSystem<LaneCombatPhaseSystem>();
            factory.CreateSystem<LaneCombatSystem>();
            factory.CreateSystem<ExtraAttackSystem>();
            factory.CreateSystem<AttackInLaneSystem>();
            factory.CreateSystem<ExtraAttackRecorderSystem>();
            factory.CreateSystem<MoveCardToLanesSystem>();
            factory.CreateSystem<AfterlifeSystem>();
            factory.CreateSystem<DiscardFromPlaySystem>();
            factory.CreateSystem<MoveToDiscardPileSystem>();
            factory.CreateSystem<DiscardFromDeckSystem>();
            factory.CreateSystem<DiscardSuperpowerCardSystem>();
            factory.CreateSystem<ReturnToHandFromPlaySystem>();
            factory.CreateSystem<DeadlyDamageSystem>();
            factory.CreateSystem<DamageSystem>();
            factory.CreateSystem<DeadlyDamageDeathSystem>();
            factory.CreateSystem<CardDeathSystem>();
            factory.CreateSystem<CheckFrenzySystem>();
            factory.CreateSystem<FrenzySystem>();
            factory.CreateSystem<TriggeredAbilityStartSystem>();
            factory.CreateSystem<TriggeredAbilityEndSystem>();
            factory.CreateSystem<RedirectAbilityStartSystem>();
            factory.CreateSystem<PlaySuperblockCardSystem>();
            factory.CreateSystem<KeepSuperblockCardSystem>();
            factory.CreateSystem<ContinuousEffectSystem>();
            factory.CreateSystem<GrantAbilitySystem>();
            factory.CreateSystem<LoseByHealthSystem>();
            factory.CreateSystem<LoseByDeckSystem>();
            factory.CreateSystem<RemoveGrantAbilitySystem>();
            factory.CreateSystem<TurnIntoGravestoneSystem>();
            factory.CreateSystem<ShuffleGravestonesSystem>();
            factory.CreateSystem<GrantMinHealthSourceSystem>();
            factory.CreateSystem<RemoveMinHealthSourceSystem>();
            factory.CreateSystem<ChargeBlockMeterSystem>();
            factory.CreateSystem<CanPlayFighterInSurprisePhaseSystem>();
            factory.CreateSystem<RemoveCanPlayFighterInSurprisePhaseSystem>();
            factory.CreateSystem<ResetLaneCombatHistorySystem>();
            factory.CreateSystem<ConcedeSystem>();
            factory.CreateSystem<RemoveExtraCardsInDeckSystem>();
            // The same effect type may be bound to several triggers. PlayCardEffect,
            // CreatedCardEffect and TransformedCardEffect each get both PlayTrigger and
            // EnterBoardTrigger.
            triggeredSystemFactory.Bind<PlayCardEffect>().ToTrigger<PlayTrigger>();
            triggeredSystemFactory.Bind<PlayCardEffect>().ToTrigger<EnterBoardTrigger>();
            triggeredSystemFactory.Bind<CreatedCardEffect>().ToTrigger<PlayTrigger>();
            triggeredSystemFactory.Bind<CreatedCardEffect>().ToTrigger<EnterBoardTrigger>();
            triggeredSystemFactory.Bind<TransformedCardEffect>().ToTrigger<PlayTrigger>();
            triggeredSystemFactory.Bind<TransformedCardEffect>().ToTrigger<EnterBoardTrigger>();
            // RevealEffect is bound to PlayTrigger here and to RevealTrigger two lines below, so
            // it has two separate bindings.
            triggeredSystemFactory.Bind<RevealEffect>().ToTrigger<PlayTrigger>();
            triggeredSystemFactory.Bind<DamageEffect>().ToTrigger<DamageTrigger>();
            triggeredSystemFactory.Bind<RevealEffect>().ToTrigger<RevealTrigger>();
            triggeredSystemFactory.Bind<TurnStartEffect>().ToTrigger<TurnStartTrigger>();
            triggeredSystemFactory.Bind<LaneCombatEndEffect>().ToTrigger<LaneCombatEndTrigger>();
            // One trigger may also serve several effects: DrawCardTrigger is bound to
            // DrawCardEffect, DrawCardFromSubsetEffect and KeepSuperblockCardEffect.
            triggeredSystemFactory.Bind<DrawCardEffect>().ToTrigger<DrawCardTrigger>();
            triggeredSystemFactory.Bind<DrawCardFromSubsetEffect>().ToTrigger<DrawCardTrigger>();
            triggeredSystemFactory.Bind<KeepSuperblockCardEffect>().ToTrigger<DrawCardTrigger>();
            triggeredSystemFactory.Bind<BuffEffect>().ToTrigger<BuffTrigger>();
            triggeredSystemFactory.Bind<SlowEffect>().ToTrigger<SlowedTrigger>();
            triggeredSystemFactory.Bind<DestroyCardEffect>().ToTrigger<DestroyCardTrigger>();
            triggeredSystemFactory.Bind<ExtraAttackInLaneEffect>().ToTrigger<ExtraAttackTrigger>();
            triggeredSystemFactory.Bind<HealEffect>().ToTrigger<HealTrigger>();
            triggeredSystemFactory.Bind<LaneCombatPreStartEffect>().ToTrigger<LaneCombatStartTrigger>();
            triggeredSystemFactory.Bind<CombatPhasePreStartEffect>().ToTrigger<CombatStartTrigger>();
            triggeredSystemFactory.Bind<CombatPhaseEndEffect>().ToTrigger<CombatEndTrigger>();
            triggeredSystemFactory.Bind<SurprisePhaseStartEffect>().ToTrigger<SurprisePhaseStartTrigger>();
            triggeredSystemFactory.Bind<MoveCardToLanesEffect>().ToTrigger<MoveTrigger>();
            triggeredSystemFactory.Bind<RevealPhaseEndEffect>().ToTrigger<RevealPhaseEndTrigger>();
            // The two queuing systems are created last, after every plain system and every
            // effect/trigger binding.
            factory.CreateSystem<TriggeredEffectQueuingSystem>();
            factory.CreateSystem<SuperBlockEffectQueuingSystem>();
        }

        /// <summary>
        /// Uses the value CreateSystem returns, then attaches a finder that the factory does not
        /// supply.
        /// </summary>
        private static void AddDamageEffectRedirectorSystem(EffectSystemFactory factory, IInjector injector) {
            var system = factory.CreateSystem<DamageEffectRedirectorSystem>();
            // The finder is built with new and is generic over DamageEffectRedirector, so it is
            // injected separately before being handed to the system.
            var redirectorFinder = new GenericEffectEntityFinder<DamageEffectRedirector>();
            injector.Inject(redirectorFinder);
            // Assigned after creation, so Finder is unset between CreateSystem returning and this
            // line.
            system.Finder = redirectorFinder;
        }

        /// <summary>
        /// Nothing is created when the flag is false; there is no fallback system.
        /// </summary>
        private static void BindEndOfTurnBlockingSystem(EffectSystemFactory factory, SystemBindingConfig systemBindingConfig) {
            if (systemBindingConfig.AddEndOfTurnBlockingSystem) {
                factory.CreateSystem<EndOfTurnBlockForAiSystem>();
            }
        }

        /// <summary>
        /// The flag is inverted here: a true SwapHeroBlockingSystem means HeroBlockingSystem is
        /// left out, and no replacement is created in this method.
        /// </summary>
        private static void BindHeroBlockingSystem(EffectSystemFactory factory, SystemBindingConfig systemBindingConfig) {
            if (!systemBindingConfig.SwapHeroBlockingSystem) {
                factory.CreateSystem<HeroBlockingSystem>();
            }
        }

        /// <summary>
        /// With SwapDrawCardSystem true, the result is DummyDrawCardSystem; with it false, the
        /// result is DrawCardSystem.
        /// </summary>
        private static void BindDrawCardSystem(EffectSystemFactory factory, SystemBindingConfig systemBindingConfig) {
            if (systemBindingConfig.SwapDrawCardSystem) {
                factory.CreateSystem<DummyDrawCardSystem>();
                // The early return stops both draw systems from being created when the swap flag
                // is set.
                return;
            }

            factory.CreateSystem<DrawCardSystem>();
        }
    }
}
