using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The ids of the sources that dealt a card lethal damage it has not yet died from.
    /// </summary>
    public class LethalDamageList : BaseComponent
    {
        public List<int> SourceIds = new List<int>();

        /// <summary>
        /// Forgets the lethal damage of a card that survived it; a card without the list is left as it is.
        /// </summary>
        public static void StripLethality(Entity entity)
        {
            LethalDamageList list = entity.GetComponent<LethalDamageList>();
            if (list != null)
            {
                list.SourceIds.Clear();
            }
        }
    }
}
