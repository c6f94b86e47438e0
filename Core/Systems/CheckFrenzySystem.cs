/*
 * On each CheckFrenzyEffect, this gathers every entity that has Frenzy and LaneCombatHistory and
 * stands in a lane, and sorts them with LocationSorter. For each one whose combat history shows it
 * killed a card, it queues a FrenzyEffect targeting that card after the current effect group,
 * followed by state-check effects. The query is built once per instance and reused for every
 * check.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    public class CheckFrenzySystem : EffectSystem
    {
        #region Injections

        [Inject]
        public EntityFinder Finder { private get; set; }
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public LocationSorter LocationSorter { private get; set; }
        [Inject]
        public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }

        #endregion Injections

        /// <summary>
        /// Built once when the system is constructed; CompositeAllQuery only matches an entity that
        /// satisfies all three sub-queries.
        /// </summary>
        private readonly EntityQuery FrenziedQuery = CreateFrenziedQuery();

        private static EntityQuery CreateFrenziedQuery()
        {
            CompositeAllQuery frenzied = new CompositeAllQuery();
            frenzied.AddQuery(new HasComponentQuery(typeof(Frenzy)));
            frenzied.AddQuery(new HasComponentQuery(typeof(LaneCombatHistory)));
            frenzied.AddQuery(new InLaneQuery());

            return frenzied;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<CheckFrenzyEffect>(this.ProcessEffect);
        }

        private void ProcessEffect(CheckFrenzyEffect effect)
        {
            foreach (Entity frenziedCard in FindFrenziedCards())
            {
                AddCombatEffectsForFrenziedKillers(frenziedCard);
            }
        }

        private IEnumerable<Entity> FindFrenziedCards()
        {
            List<Entity> frenziedCards = Finder.FindEntities(FrenziedQuery);
            // Sorts the list in place, so frenzy effects are queued in the sorter's location order
            // rather than in whatever order the finder returned.
            ListSorter.Sort(frenziedCards, this.LocationSorter);
            return frenziedCards;
        }

        private void AddCombatEffectsForFrenziedKillers(Entity card)
        {
            // A frenzied card that has not killed a card in lane combat is skipped, so having
            // Frenzy alone never queues an effect.
            if (card.GetComponent<LaneCombatHistory>().KilledACard)
            {
                AddCombatEffectsForFrienziedKiller(card);
            }
        }

        private void AddCombatEffectsForFrienziedKiller(Entity card)
        {
            FrenzyEffect frenzyEffect = Instances.Acquire<FrenzyEffect>(true);
            frenzyEffect.TargetId = card.Id;
            Effects.AddAfterCurrentGroup(frenzyEffect);
            // Called once for each frenzied killer, right after that card's frenzy effect is
            // queued, so state-check effects are requested per killer.
            StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
        }
    }
}
