using System.Collections.Generic;

namespace BravoNor.Engine.Data
{
    /// <summary>
    /// A booster pack a player holds but has not opened: the pack definition's name and the drawn contents.
    /// </summary>
    public class UnopenedBoosterPack
    {
        public string PackTypeId;
        public List<BoosterPackContents> Contents = new List<BoosterPackContents>();
    }
}
