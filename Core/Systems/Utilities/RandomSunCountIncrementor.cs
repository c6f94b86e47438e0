/*
 * Totals a random sun increment over every entity with a SunCoins component. It rolls once per
 * coin, and each winning roll counts as one sun. The pooled query is returned after the loop.
 */
using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities {

    /// <summary>
    ///     Each SunCoin has a 50% chance to produce 1 Sun.
    /// </summary>
    public class RandomSunCountIncrementor : SunCountIncrementor {
        [Inject]
        public MtRandom Rng { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        public virtual int GetSunCountIncrement() {
            int sunCountIncrement = 0;
            var query = HasComponentQuery.GetInstance<SunCoins>(Instances);
            foreach (var sunCoinEntity in Finder.FindEntities(query)) {
                sunCountIncrement += RollForSun(sunCoinEntity);
            }
            Instances.Return(query);
            return sunCountIncrement;
        }

        int RollForSun(Entity sunCoinEntity) {
            var sunCoinsComponent = sunCoinEntity.GetComponent<SunCoins>();
            return RollForEachSunCoin(sunCoinsComponent.Count);
        }

        int RollForEachSunCoin(int numCoins) {
            int totalSunCountIncrement = 0;
            for (int i = 0; i < numCoins; i++) {
                // Rolls below 50 add nothing and any higher roll adds one sun, so 4 coins add
                // anywhere from 0 to 4.
                int roll = Rng.Next(0, 100);
                int sunCountIncrement = (roll < 50) ? 0 : 1;
                totalSunCountIncrement += sunCountIncrement;
            }
            return totalSunCountIncrement;
        }
    }
}
