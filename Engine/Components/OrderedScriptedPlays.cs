using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The scripted plays (ids of ScriptedPlay entities, in order) the AI makes on a turn.
    /// </summary>
    public class OrderedScriptedPlays : BaseComponent
    {
        public int TurnNumber;
        public bool PlayDuringSurprise;
        public bool ContinuePlaying;
        public List<int> ScriptedPlayEntities = new List<int>();
    }
}
