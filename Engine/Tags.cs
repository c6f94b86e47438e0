/*
 * Component that holds an entity's tags as a list of strings.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    public class Tags : BaseComponent
    {
        public List<string> TagList = new List<string>();
    }
}
