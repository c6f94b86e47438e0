/*
 * Turns an entity id into a readable label by looking the entity up and formatting it by kind.
 * Cards go to the injected card formatter, players show their faction, lanes their combat order
 * index, and hands and discard piles a fixed suffix. Ids with no entity and entities of no listed
 * kind come out as the bare number.
 */
using System.Globalization;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
    public class DefaultEntityStringFormatter : EntityStringFormatter
    {
        public const string PLAYER_FORMAT = "{0}({1} Player)";
        public const string LANE_FORMAT = "{0}(Lane {1})";
        public const string DISCARD_PILE_FORMAT = "{0}(Discard Pile)";
        public const string HAND_FORMAT = "{0}(Hand)";

        [Inject] public CardEntityStringFormatter CardFormatter { private get; set; }
        [Inject] public EntityModel Model { private get; set; }

        /// <summary>
        /// Type checks run in the order Card, Player, DiscardPile, Hand, Lane, so an entity
        /// matching more than one kind gets the first label. For example, a lane entity 12 with
        /// CombatOrderIndex 2 yields "12(Lane 2)".
        /// </summary>
        public string Convert(int entityId)
        {
            var entity = Model.GetEntityById(entityId);

            // IsEntityMissing returns true when the entity is null, so a missing id is formatted as
            // its plain number before any type check dereferences it.
            if (IsEntityMissing(entity))
            {
                return ConvertEntityIdToString(entityId);
            }

            if (EntityUtils.IsType<Card>(entity))
            {
                return ConvertCard(entity);
            }

            if (EntityUtils.IsType<Player>(entity))
            {
                return ConvertPlayer(entity);
            }

            if (EntityUtils.IsType<DiscardPile>(entity))
            {
                return ConvertDiscardPile(entity);
            }

            if (EntityUtils.IsType<Hand>(entity))
            {
                return ConvertHand(entity);
            }

            if (EntityUtils.IsType<Lane>(entity))
            {
                return ConvertLane(entity);
            }

            return ConvertEntityIdToString(entityId);
        }

        private static string ConvertEntityIdToString(int entityId)
        {
            // Invariant culture keeps the number's text independent of the current locale, so the
            // same id always prints the same way.
            return entityId.ToString(CultureInfo.InvariantCulture);
        }

        private static string ConvertLane(Entity entity)
        {
            var lane = entity.GetComponent<Lane>();
            // The label shows the lane's combat order index rather than any other lane number.
            return string.Format(LANE_FORMAT, entity.Id, lane.CombatOrderIndex);
        }

        private static string ConvertHand(Entity entity)
        {
            return string.Format(HAND_FORMAT, entity.Id);
        }

        private static string ConvertDiscardPile(Entity entity)
        {
            return string.Format(DISCARD_PILE_FORMAT, entity.Id);
        }

        private string ConvertPlayer(Entity entity)
        {
            var factionType = FactionUtils.GetFactionType(Model, entity.Id);
            // For example, player entity 3 prints as "3(" followed by its faction and " Player)".
            return string.Format(PLAYER_FORMAT, entity.Id, factionType);
        }

        private string ConvertCard(Entity entity)
        {
            return CardFormatter.ConvertCard(entity);
        }

        private static bool IsEntityMissing(Entity entity)
        {
            return entity == null;
        }
    }
}
