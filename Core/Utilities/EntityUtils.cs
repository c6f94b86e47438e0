/*
 * Entity lookups used across the game rules. These cover owner id, type tests by component, a
 * fighter's lane and position, faction alliance, lane type, fighter counts per lane, and active
 * grantable abilities. Instance methods resolve ids through the injected Model. Static overloads
 * take the entity and treat null as a negative result.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class EntityUtils
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public virtual int GetOwnerId(int entityId)
        {
            return GetOwnerId(Model.GetEntityById(entityId));
        }

        /// <summary>
        /// Returns -1 both for a null entity and for one without an Owner component.
        /// </summary>
        public static int GetOwnerId(Entity entity)
        {
            if (entity == null)
            {
                return -1;
            }

            var owner = entity.GetComponent<Owner>();
            if (owner == null)
            {
                return -1;
            }

            return owner.OwnerId;
        }

        public virtual bool IsLane(int entityId)
        {
            return IsType<Lane>(entityId, Model);
        }

        public virtual bool IsPlayer(int entityId)
        {
            return IsType<Player>(entityId, Model);
        }

        /// <summary>
        /// Returns false for an id with no entity, not only for an entity lacking T.
        /// </summary>
        public static bool IsType<T>(int entityId, EntityModel model) where T : Component
        {
            var entity = model.GetEntityById(entityId);
            return IsType<T>(entity);
        }

        public static bool IsType<T>(Entity entity) where T : Component
        {
            return (entity != null) && entity.HasComponent<T>();
        }

        /// <summary>
        /// Only the first entry of LaneElement.LaneIds is used. It returns -1 when the fighter is
        /// missing, has no LaneElement, or has an empty list.
        /// </summary>
        public int GetLaneIdForFighter(int fighterId)
        {
            var fighter = Model.GetEntityById(fighterId);
            if (fighter == null)
            {
                return -1;
            }

            var laneElement = fighter.GetComponent<LaneElement>();
            if (laneElement == null || laneElement.LaneIds.Count == 0)
            {
                return -1;
            }

            return fighter.GetComponent<LaneElement>().LaneIds[0];
        }

        public int GetPositionInLane(int fighterId)
        {
            // When the fighter has no lane, laneId is -1. The result is -1 if that id resolves to
            // no entity.
            var laneId = GetLaneIdForFighter(fighterId);
            var lane = Model.GetEntityById(laneId);
            if (lane == null)
            {
                return -1;
            }

            // The lane entity is expected to carry a Lane component.
            return lane.GetComponent<Lane>().GetOrderInLane(fighterId);
        }

        /// <summary>
        /// Faction defaults to Zombies for anything without Plants, so two non-plant entities count
        /// as allies. An id with no entity is no one's ally.
        /// </summary>
        public virtual bool AreAllies(int entityId1, int entityId2)
        {
            if (Model.GetEntityById(entityId1) == null || Model.GetEntityById(entityId2) == null)
            {
                return false;
            }
            var entity1Faction = FactionUtils.GetFactionType(Model, entityId1);
            var entity2Faction = FactionUtils.GetFactionType(Model, entityId2);
            return entity1Faction == entity2Faction;
        }

        /// <summary>
        /// An id with no entity is reported as AirPlay rather than as an error.
        /// </summary>
        public virtual LaneType GetLaneType(int entityId)
        {
            var entity = Model.GetEntityById(entityId);
            if (entity == null)
            {
                return LaneType.AirPlay;
            }

            return LaneUtils.GetLaneTypeFromEntity(entity);
        }

        /// <summary>
        /// Returns 0 both for a missing lane entity and for an entity without a Lane component.
        /// </summary>
        public virtual int GetNumFightersInLaneForPlayer(int laneId, int playerId)
        {
            var laneEntity = Model.GetEntityById(laneId);
            if (laneEntity == null)
            {
                return 0;
            }

            var lane = laneEntity.GetComponent<Lane>();
            if (lane == null)
            {
                return 0;
            }

            return lane.GetNumFightersForPlayer(playerId);
        }

        public virtual bool HasGrantableAbility<T>(int entityId) where T : GrantableAbility
        {
            var entity = Model.GetEntityById(entityId);
            return HasGrantableAbility<T>(entity);
        }

        /// <summary>
        /// An ability that is present but not active counts as absent.
        /// </summary>
        public static bool HasGrantableAbility<T>(Entity entity) where T : GrantableAbility
        {
            if (entity == null)
            {
                return false;
            }

            var ability = entity.GetComponent<T>();
            return ability != null && ability.IsActive();
        }

        /// <summary>
        /// Mulligan eligibility and turn timer use are both read as the presence of a component on
        /// the player entity.
        /// </summary>
        public bool IsPlayerThatCanMulligan(int playerId)
        {
            return IsType<Mulligan>(playerId, Model);
        }

        public bool IsPlayerWithTurnTimer(int playerId)
        {
            return IsType<TurnTimer>(playerId, Model);
        }
    }
}
