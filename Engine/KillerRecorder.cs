using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Remembers who dealt a card lethal damage: the card lists its potential killers, and a
    /// killer in a lane lists the card among its potential victims, so frenzy can tell a kill once
    /// the card is discarded.
    /// </summary>
    public class KillerRecorder
    {
        [Inject]
        public EntityModel Model { private get; set; }

        /// <summary>
        /// Records the effect's source as a potential killer of its target.
        /// </summary>
        public virtual void MarkPotentialKiller(Effect effect)
        {
            Entity target = Model.GetEntityById(effect.TargetId);
            if (target == null)
            {
                return;
            }
            AddPotentialKiller(target, effect.SourceId);

            Entity killer = Model.GetEntityById(effect.SourceId);
            LaneCombatHistory history = killer != null ? killer.GetComponent<LaneCombatHistory>() : null;
            if (history != null && !history.PotentialVictims.Contains(target.Id))
            {
                history.PotentialVictims.Add(target.Id);
            }
        }

        public static void AddPotentialKiller(Entity target, int killerId)
        {
            LethalDamageList lethalDamage = target.GetOrAddComponent<LethalDamageList>();
            if (!lethalDamage.SourceIds.Contains(killerId))
            {
                lethalDamage.SourceIds.Add(killerId);
            }
        }
    }
}
