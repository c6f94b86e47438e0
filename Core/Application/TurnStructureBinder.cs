/*
 * Sets up the turn as one composite of per-phase effect factories. AddBindings binds
 * TurnEffectsFactory to a singleton CompositeTurnEffectsFactory. AddPhases must run after it: it
 * fetches that instance and adds the phase factories as children, and the order in which they are
 * added is the order of the phases. CreateFactory makes and injects every phase factory.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application
{
    /// <summary>
    /// The turn's phases, in order: the zombie main phase, the plant main phase, the zombie
    /// surprise phase (left out when surprises are disabled), then reveal and combat.
    /// </summary>
    public class TurnStructureBinder
    {
        private readonly IInjector Injector;
        private readonly bool DisableSurprises;

        /// <summary>
        /// Leaves the surprise phase in.
        /// </summary>
        public TurnStructureBinder(IInjector injector) : this(injector, false)
        {
        }

        public TurnStructureBinder(IInjector injector, bool disableSurprises)
        {
            Injector = injector;
            DisableSurprises = disableSurprises;
        }

        /// <summary>
        /// Binds the single composite that TurnSystem asks for; its phases are added later by
        /// AddPhases.
        /// </summary>
        public void AddBindings()
        {
            Injector.binder.Bind<TurnEffectsFactory>().To<CompositeTurnEffectsFactory>().ToSingleton();
        }

        public void AddPhases()
        {
            // The cast holds only while the binding made by AddBindings is in place. Because that
            // binding is a singleton, this is the same instance that other users of
            // TurnEffectsFactory receive.
            var turnEffectsFactory = (CompositeTurnEffectsFactory)Injector.binder.GetInstance<TurnEffectsFactory>();

            var zombieMainPhase = CreateFactory<PlayerPhaseEffectsFactory<Zombies, MainPhaseBlockingEffect>>();
            zombieMainPhase.AddPreEffectType<ZombieMainPhaseStartEffect>();
            turnEffectsFactory.AddChild(zombieMainPhase);

            var plantMainPhase = CreateFactory<PlayerPhaseEffectsFactory<Plants, MainPhaseBlockingEffect>>();
            plantMainPhase.AddPreEffectType<PlantMainPhaseStartEffect>();
            turnEffectsFactory.AddChild(plantMainPhase);

            if (!DisableSurprises)
            {
                var surprisePhase = CreateFactory<PlayerPhaseEffectsFactory<Zombies, SurprisePhaseBlockingEffect>>();
                surprisePhase.AddPreEffectType<SurprisePhaseStartEffect>();
                turnEffectsFactory.AddChild(surprisePhase);
            }

            // Reveal and combat form one child, added last, so they follow every player phase.
            var combatPhases = CreateFactory<TypedTurnEffectsFactory>();
            combatPhases.AddEffectType<RevealPhaseStartEffect>();
            combatPhases.AddEffectType<RevealPhaseEndEffect>();
            combatPhases.AddEffectType<CombatPhasePreStartEffect>();
            combatPhases.AddEffectType<CombatPhaseStartEffect>();
            combatPhases.AddEffectType<CombatPhaseEndEffect>();
            turnEffectsFactory.AddChild(combatPhases);
        }

        private T CreateFactory<T>() where T : TurnEffectsFactory, new()
        {
            // The factory is made with new, so Inject fills its injected members before the
            // factory is handed out.
            var factory = new T();
            Injector.Inject(factory);
            return factory;
        }
    }
}
