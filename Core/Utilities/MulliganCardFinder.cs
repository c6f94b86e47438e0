/*
 * Finds the ids of cards that still carry InitialDraw and belong to a given player. A query
 * requiring both InitialDraw and Owner is built once per finder and run on each call. Its results
 * are then filtered by owner id.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class MulliganCardFinder
    {
        [Inject]
        public EntityFinder Finder { private get; set; }
        
        /// <summary>
        /// Because the query requires Owner, the filter below can read Owner without a null check.
        /// </summary>
        readonly EntityQuery InitialDrawQuery = CreateQuery();

        static EntityQuery CreateQuery()
        {
            var query = new CompositeAllQuery();
            query.AddQuery(new HasComponentQuery(typeof (InitialDraw)));
            query.AddQuery(new HasComponentQuery(typeof (Owner)));
            return query;
        }

        public virtual List<int> FindMulliganCards(int playerId)
        {
            var initialDrawEntities = Finder.FindEntities(InitialDrawQuery);
            return FilterMulliganCardsByOwner(playerId, initialDrawEntities);
        }

        static List<int> FilterMulliganCardsByOwner(int playerId, IEnumerable<Entity> initialDrawEntities)
        {
            var ids = new List<int>();
            foreach (var entity in initialDrawEntities)
            {
                var owner = entity.GetComponent<Owner>();                
                if (playerId == owner.OwnerId)
                {
                    ids.Add(entity.Id);
                }
            }
            // Returns an empty list, not null, when no card matches.
            return ids;
        }
    }
}
