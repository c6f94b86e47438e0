/*
 * Serializes entity queries as $type/$data envelopes. Plain queries go straight to
 * ReferenceTypeSerializer. A CompositeQuery instead gets a $data that holds only a "queries" list,
 * with each child serialized the same way and nested composites handled recursively. For example,
 * a composite of queries A and B becomes {"$type": composite name, "$data": {"queries": [envelope
 * of A, envelope of B]}}.
 */
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Queries;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization.Queries
{
	public class EntityQuerySerializer : Serializer
    {
        public const string QUERIES_KEY = "queries";
        [Inject]
        public ReferenceTypeSerializer ReferenceTypeSerializer { private get; set; }
		
		public virtual Dictionary<string, object> Serialize(object obj)
		{
			// A null obj is not a CompositeQuery and goes to ReferenceTypeSerializer, which
			// returns null.
			var compositeQuery = obj as CompositeQuery;
			if(null == compositeQuery)
			{
                return ReferenceTypeSerializer.Serialize(obj);
			}
			return SerializeCompositeQueryProperties(compositeQuery);
		}

        private Dictionary<string, object> SerializeCompositeQueryProperties(CompositeQuery compositeQuery)
        {
            return new Dictionary<string, object>()
            {
                {
                    ReferenceTypeSerializer.TYPE_KEY,
                    compositeQuery.GetType().AssemblyQualifiedName
                },
                {
                    ReferenceTypeSerializer.DATA_KEY,
                    SerializeCompositeQuery(compositeQuery)
                }
            };
        }

        /// <summary>
        /// Only the child list is written; no other state on the composite is serialized.
        /// </summary>
        private Dictionary<string, object> SerializeCompositeQuery(CompositeQuery compositeQuery)
        {
            return new Dictionary<string, object>
            {
                {
                    QUERIES_KEY,
                    SerializeQueries(compositeQuery)
                }
            };
        }

        private List<object> SerializeQueries(CompositeQuery compositeQuery)
        {
            var serializedQueries = new List<object>();
            foreach(var query in compositeQuery.Queries)
            {
                serializedQueries.Add(SerializeQuery(query));
            }
            return serializedQueries;
        }

        private object SerializeQuery(EntityQuery query)
        {
			var compositeQuery = query as CompositeQuery;
			// Nested composites are handled here instead of by ReferenceTypeSerializer, so their
			// children are written in the same list format.
			if(null != compositeQuery)
			{
				return SerializeCompositeQueryProperties(compositeQuery);
			}
            return ReferenceTypeSerializer.Serialize(query);
        }
    }
}
