/*
 * Resolves which strategy object a phase uses for a player: an entry in that phase's override
 * dictionary wins, otherwise the phase default, which is fetched from the injector the first time
 * it is needed and then cached in its field. The setters fill either the default fields or the
 * override dictionaries, and ClearOverrides empties only the dictionaries. Because defaults are
 * cached lazily, a default set before the first Choose call means the injector is never asked for
 * that phase.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Strategy decider whose choices can be set by hand: a default per phase, and per-player
    /// overrides on top. Defaults not set by hand come from the bindings AiBinder makes (the
    /// named Main and Surprise main-phase strategies and the unnamed mulligan, superblock and
    /// select-target strategies), resolved on first use.
    /// </summary>
    public class ManuallyConfiguredAiStrategyDecider : AiStrategyDecider
    {
        [Inject]
        public IInjector Injector { private get; set; }

        private AiMulliganPhaseStrategy DefaultMulliganPhaseStrategy;
        private AiMainPhaseStrategy DefaultMainPhaseStrategy;
        private AiMainPhaseStrategy DefaultSurprisePhaseStrategy;
        private AiSuperblockPhaseStrategy DefaultPlaySuperblockPhaseStrategy;
        private AiSelectTargetStrategy DefaultSelectTargetStrategy;

        /// <summary>
        /// Each map is keyed by player id; setting a strategy again for the same player replaces
        /// the earlier entry.
        /// </summary>
        private readonly Dictionary<int, AiMainPhaseStrategy> MainPhaseOverrides = new Dictionary<int, AiMainPhaseStrategy>();
        private readonly Dictionary<int, AiMainPhaseStrategy> SurprisePhaseOverrides = new Dictionary<int, AiMainPhaseStrategy>();
        private readonly Dictionary<int, AiSuperblockPhaseStrategy> PlaySuperblockOverrides = new Dictionary<int, AiSuperblockPhaseStrategy>();
        private readonly Dictionary<int, AiSelectTargetStrategy> SelectTargetOverrides = new Dictionary<int, AiSelectTargetStrategy>();

        /// <summary>
        /// Mulligan has neither a per-player map nor a setter, so every player gets the same
        /// strategy from the injector's unnamed binding, and playerId is not read.
        /// </summary>
        public virtual AiMulliganPhaseStrategy ChooseMulliganPhaseStrategy(int playerId)
        {
            return DefaultMulliganPhaseStrategy ?? (DefaultMulliganPhaseStrategy = Injector.binder.GetInstance<AiMulliganPhaseStrategy>());
        }

        public virtual AiMainPhaseStrategy ChooseMainPhaseStrategy(int playerId)
        {
            // The override is checked first, so a player with an override never triggers the
            // default lookup.
            if (MainPhaseOverrides.TryGetValue(playerId, out AiMainPhaseStrategy strategy))
            {
                return strategy;
            }
            // The injector is asked only while the field is null; once it holds an instance, that
            // instance is returned on every later call for every player without an override.
            return DefaultMainPhaseStrategy ?? (DefaultMainPhaseStrategy = Injector.binder.GetInstance<AiMainPhaseStrategy>(MainPhaseStrategyKeys.Main));
        }

        public virtual AiMainPhaseStrategy ChooseSurprisePhaseStrategy(int playerId)
        {
            if (SurprisePhaseOverrides.TryGetValue(playerId, out AiMainPhaseStrategy strategy))
            {
                return strategy;
            }
            // Surprise phases use the same strategy type as main phases but their own binding key,
            // default field and override map, so one player can act differently in the two.
            return DefaultSurprisePhaseStrategy ?? (DefaultSurprisePhaseStrategy = Injector.binder.GetInstance<AiMainPhaseStrategy>(MainPhaseStrategyKeys.Surprise));
        }

        public virtual AiSuperblockPhaseStrategy ChoosePlaySuperblockStrategy(int playerId)
        {
            if (PlaySuperblockOverrides.TryGetValue(playerId, out AiSuperblockPhaseStrategy strategy))
            {
                return strategy;
            }
            return DefaultPlaySuperblockPhaseStrategy ?? (DefaultPlaySuperblockPhaseStrategy = Injector.binder.GetInstance<AiSuperblockPhaseStrategy>());
        }

        public virtual AiSelectTargetStrategy ChooseSelectTargetStrategy(int playerId)
        {
            if (SelectTargetOverrides.TryGetValue(playerId, out AiSelectTargetStrategy strategy))
            {
                return strategy;
            }
            return DefaultSelectTargetStrategy ?? (DefaultSelectTargetStrategy = Injector.binder.GetInstance<AiSelectTargetStrategy>());
        }

        /// <summary>
        /// Replaces the cached or bound default at any time; setting null makes the next Choose
        /// call fetch from the injector again.
        /// </summary>
        public virtual void SetDefaultMainPhaseStrategy(AiMainPhaseStrategy strategy)
        {
            DefaultMainPhaseStrategy = strategy;
        }

        public virtual void SetDefaultSurprisePhaseStrategy(AiMainPhaseStrategy strategy)
        {
            DefaultSurprisePhaseStrategy = strategy;
        }

        public virtual void SetDefaultPlaySuperblockPhaseStrategy(AiSuperblockPhaseStrategy strategy)
        {
            DefaultPlaySuperblockPhaseStrategy = strategy;
        }

        public virtual void SetDefaultSelectTargetStrategy(AiSelectTargetStrategy strategy)
        {
            DefaultSelectTargetStrategy = strategy;
        }

        /// <summary>
        /// Only this player's main phase is affected; other players and the surprise phase keep
        /// their own choices.
        /// </summary>
        public virtual void SetMainPhaseStrategyForPlayer(int playerId, AiMainPhaseStrategy strategy)
        {
            MainPhaseOverrides[playerId] = strategy;
        }

        public virtual void SetSurprisePhaseStrategyForPlayer(int playerId, AiMainPhaseStrategy strategy)
        {
            SurprisePhaseOverrides[playerId] = strategy;
        }

        public virtual void SetPlaySuperblockStrategyForPlayer(int playerId, AiSuperblockPhaseStrategy strategy)
        {
            PlaySuperblockOverrides[playerId] = strategy;
        }

        public virtual void SetSelectTargetStrategyForPlayer(int playerId, AiSelectTargetStrategy strategy)
        {
            SelectTargetOverrides[playerId] = strategy;
        }

        /// <summary>
        /// Drops the per-player overrides; the defaults stay as they were set.
        /// </summary>
        public virtual void ClearOverrides()
        {
            // Afterwards every player falls back to the phase defaults, including any set with the
            // SetDefault methods.
            MainPhaseOverrides.Clear();
            SurprisePhaseOverrides.Clear();
            PlaySuperblockOverrides.Clear();
            SelectTargetOverrides.Clear();
        }
    }
}
