/*
 * Fills a CompositeQuery from the "queries" list written by EntityQuerySerializer. Each entry is a
 * full $type/$data envelope, so ReferenceTypeDeserializer creates the right query type and fills
 * it. The result is cast to EntityQuery and added in list order, and an entry of any other type
 * fails that cast.
 */
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Queries;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization.Queries
{
	public class CompositeQueryDeserializer : Deserializer
    {
        [Inject]
        public ReferenceTypeDeserializer ReferenceTypeDeserializer { private get; set; }

        public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
        {
            var compositeQuery = (CompositeQuery)objectToPopulate;
            foreach(var serializedQuery in GetSerializedQueries(properties))
            {
                var query = ReferenceTypeDeserializer.Deserialize(serializedQuery);
                compositeQuery.AddQuery((EntityQuery)query);
            }
        }

        private IEnumerable<object> GetSerializedQueries(IDictionary<string, object> properties)
        {
            return SerializedListGetter.GetSerializedList(properties, EntityQuerySerializer.QUERIES_KEY);
        }
    }
}
