using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Card guids a superpower pool must give, in order, on its next draws.
    /// </summary>
    public class DrawOrder : BaseComponent
    {
        public List<int> CardIds = new List<int>();

        /// <summary>
        /// Takes the next guid off the list; gives -1 once the list is used up.
        /// </summary>
        public int NextCardId()
        {
            if (CardIds.Count == 0)
            {
                return -1;
            }
            int cardId = CardIds[0];
            CardIds.RemoveAt(0);
            return cardId;
        }
    }
}
