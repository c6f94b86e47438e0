/*
 * Component holding a list of subtype ints, created empty per instance.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    public class Subtypes : BaseComponent
    {
        public List<int> SubtypeList = new List<int>();
    }
}
