using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A card on its way out of play, with the locations (lanes, zones) it was in.
    /// </summary>
    public class InLimbo : BaseComponent
    {
        public List<int> LastLocationIds = new List<int>();

        public void AddLastLocations(IEnumerable<int> locationIds)
        {
            LastLocationIds.AddRange(locationIds);
        }
    }
}
