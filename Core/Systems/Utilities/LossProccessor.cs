/*
 * Decides which player loses and records it. FindLosingPlayer takes the entities matched by the
 * given query, sorts them with the comparer and returns the first one, or null when none match.
 * ProcessPotentialLoss does nothing for null. For a real player, it adds a LoseEffect for that
 * player to the current group and a LoseRecord to the history, both holding the player's id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using System.Collections;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities
{
    public class LossProccessor
    {
        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public History History { private get; set; }

        public Entity FindLosingPlayer(EntityQuery losingPlayerQuery, IComparer comparer)
        {
            List<Entity> losingPlayers = Finder.FindEntities(losingPlayerQuery);
            if (losingPlayers.Count == 0)
            {
                return null;
            }
            // Only the first entity after sorting is used, so the comparer alone decides between
            // several matches.
            ListSorter.Sort(losingPlayers, comparer);
            return losingPlayers[0];
        }

        public void ProcessPotentialLoss(Entity losingPlayer)
        {
            if (losingPlayer == null)
            {
                return;
            }
            LoseEffect loseEffect = Instances.Acquire<LoseEffect>();
            loseEffect.PlayerId = losingPlayer.Id;
            Effects.AddToCurrentGroup(loseEffect);
            // The record is written when the effect is queued, before the effect itself is
            // processed.
            History.AddRecord<LoseRecord>().PlayerId = losingPlayer.Id;
        }
    }
}
