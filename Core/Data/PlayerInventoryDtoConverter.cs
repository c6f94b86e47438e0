/*
 * Controls how the serializer stores a player's inventory record. The record type is bound to a
 * custom converter that writes only members holding non-zero values or non-empty collections, each
 * under a fixed string key, and reads them back key by key. Reading starts from a fresh instance
 * made by CreateInstance, so any absent number stays zero, while each absent collection is set to
 * a new empty one. A failed member read stops reading at once and returns the merged result.
 */
using System.Collections.Generic;
using BravoNor.Engine.Data;
using FullSerializer;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// Stored form of the inventory; card ids are string keys because the serializer writes
    /// dictionary keys as strings.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [fsObject(Converter = typeof(PlayerInventoryDtoConverter))]
    public class PlayerInventoryDto
    {
        /// <summary>
        /// Keyed by card id as text; the translator turns the keys into ints and copies the values
        /// unchanged.
        /// </summary>
        public Dictionary<string, int> Cards;
        public Dictionary<string, int> Heroes;
        public List<UnopenedBoosterPack> UnopenedBoosterPacks;
        public int GemsEarned;
        public int GemsPurchased;
        public int SilverAcquired;
        public int SilverSpent;
        public int Sparks;
        /// <summary>
        /// Compared against 0L when writing, so an install date of zero cannot be told apart from
        /// one that was never set.
        /// </summary>
        public long InstallDate;
        public Dictionary<string, EventProgress> Events;
        public int EventPoints;
    }

    /// <summary>
    /// Writes only non-default fields and, on reading, fills any missing collection with an empty
    /// one so readers never see null.
    /// </summary>
    public class PlayerInventoryDtoConverter : fsDirectConverter<PlayerInventoryDto>
    {
        /// <summary>
        /// These constants are the stored key names and match the field names; renaming one leaves
        /// data written under the previous key unread, so that field falls back to zero or an empty
        /// collection.
        /// </summary>
        private const string CARDS = "Cards";
        private const string HEROES = "Heroes";
        private const string UNOPENED_BOOSTER_PACKS = "UnopenedBoosterPacks";
        private const string GEMS_EARNED = "GemsEarned";
        private const string GEMS_PURCHASED = "GemsPurchased";
        private const string SILVER_ACQUIRED = "SilverAcquired";
        private const string SILVER_SPENT = "SilverSpent";
        private const string SPARKS = "Sparks";
        private const string INSTALL_DATE = "InstallDate";
        private const string EVENTS = "Events";
        private const string EVENT_POINTS = "EventPoints";

        /// <summary>
        /// Ignores the incoming data and storage type; DoDeserialize then fills this instance, so
        /// every field it does not touch keeps the default of a new object.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new PlayerInventoryDto();
        }

        protected override fsResult DoSerialize(PlayerInventoryDto model, Dictionary<string, fsData> serialized)
        {
            // Zero values and empty or null collections are left out, so a missing key on reading
            // means zero or empty.
            if (model.GemsEarned != 0)
                SerializeMember(serialized, GEMS_EARNED, model.GemsEarned);

            if (model.GemsPurchased != 0)
                SerializeMember(serialized, GEMS_PURCHASED, model.GemsPurchased);

            if (model.SilverAcquired != 0)
                SerializeMember(serialized, SILVER_ACQUIRED, model.SilverAcquired);

            if (model.SilverSpent != 0)
                SerializeMember(serialized, SILVER_SPENT, model.SilverSpent);

            if (model.Sparks != 0)
                SerializeMember(serialized, SPARKS, model.Sparks);

            // Worked case: GemsEarned 5, InstallDate 0 and every collection empty or null writes
            // the single key GemsEarned; reading it back gives GemsEarned 5, zeros elsewhere and
            // four empty collections.
            if (model.InstallDate != 0L)
                SerializeMember(serialized, INSTALL_DATE, model.InstallDate);

            // A null collection and an empty one are written the same way, that is not at all, so
            // after a round trip a null collection comes back empty.
            if (model.Cards != null && model.Cards.Count > 0)
                SerializeMember(serialized, CARDS, model.Cards);

            if (model.Heroes != null && model.Heroes.Count > 0)
                SerializeMember(serialized, HEROES, model.Heroes);

            if (model.UnopenedBoosterPacks != null && model.UnopenedBoosterPacks.Count > 0)
                SerializeMember(serialized, UNOPENED_BOOSTER_PACKS, model.UnopenedBoosterPacks);

            if (model.Events != null && model.Events.Count > 0)
                SerializeMember(serialized, EVENTS, model.Events);

            if (model.EventPoints != 0)
                SerializeMember(serialized, EVENT_POINTS, model.EventPoints);

            return fsResult.Success;
        }

        /// <summary>
        /// Members are read through out parameters straight into the model's fields, which works
        /// because they are fields rather than properties.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PlayerInventoryDto model)
        {
            fsResult result = fsResult.Success;
            // result accumulates messages from every member; runningResult is the running total after
            // each member, and the first failure returns early with the remaining fields unset.
            fsResult runningResult;

            // Each member is read only if its key is present; the checks run in a fixed order, and
            // that order decides which fields are already set when a failure returns early.
            if (data.ContainsKey(GEMS_EARNED))
            {
                runningResult = result += DeserializeMember(data, GEMS_EARNED, out model.GemsEarned);

                if (runningResult.Failed)
                    return result;
            }
            
            if (data.ContainsKey(GEMS_PURCHASED))
            {
                runningResult = result += DeserializeMember(data, GEMS_PURCHASED, out model.GemsPurchased);

                if (runningResult.Failed)
                    return result;
            }

            if (data.ContainsKey(SILVER_ACQUIRED))
            {            
                runningResult = result += DeserializeMember(data, SILVER_ACQUIRED, out model.SilverAcquired);

                if (runningResult.Failed)
                    return result;
            }

            if (data.ContainsKey(SILVER_SPENT))
            {
                runningResult = result += DeserializeMember(data, SILVER_SPENT, out model.SilverSpent);

                if (runningResult.Failed)
                    return result;
            }

            if (data.ContainsKey(SPARKS))
            {
                runningResult = result += DeserializeMember(data, SPARKS, out model.Sparks);

                if (runningResult.Failed)
                    return result;
            }

            if (data.ContainsKey(INSTALL_DATE))
            {
                runningResult = result += DeserializeMember(data, INSTALL_DATE, out model.InstallDate);

                if (runningResult.Failed)
                    return result;
            }

            // If a collection read fails, the method returns before any later collection gets its
            // empty default, so those later fields can still be null.
            if (data.ContainsKey(CARDS))
            {
                runningResult = result += DeserializeMember(data, CARDS, out model.Cards);

                if (runningResult.Failed)
                    return result;
            }
            else
            {
                // A missing key gives an empty collection rather than null; the numeric fields
                // keep their defaults instead.
                model.Cards = new Dictionary<string, int>();
            }

            if (data.ContainsKey(HEROES))
            {
                runningResult = result += DeserializeMember(data, HEROES, out model.Heroes);

                if (runningResult.Failed)
                    return result;
            }
            else
            {
                model.Heroes = new Dictionary<string, int>();
            }

            if (data.ContainsKey(UNOPENED_BOOSTER_PACKS))
            {
                runningResult = result += DeserializeMember(data, UNOPENED_BOOSTER_PACKS, out model.UnopenedBoosterPacks);

                if (runningResult.Failed)
                    return result;
            }
            else
            {
                model.UnopenedBoosterPacks = new List<UnopenedBoosterPack>();
            }

            if (data.ContainsKey(EVENTS))
            {
                runningResult = result += DeserializeMember(data, EVENTS, out model.Events);

                if (runningResult.Failed)
                    return result;
            }
            else
            {
                model.Events = new Dictionary<string, EventProgress>();
            }

            // EventPoints is read last, so a failure in any earlier member leaves it at zero.
            if (data.ContainsKey(EVENT_POINTS))
            {
                runningResult = result += DeserializeMember(data, EVENT_POINTS, out model.EventPoints);

                if (runningResult.Failed)
                    return result;
            }

            return result;
        }
    }
}
