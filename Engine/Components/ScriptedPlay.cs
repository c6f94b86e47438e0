namespace BravoNor.Engine.Components
{
    /// <summary>
    /// One scripted play: the card with CardGuid into the lane with combat order LaneIndex.
    /// </summary>
    public class ScriptedPlay : BaseComponent
    {
        public int CardGuid;
        public int LaneIndex;
        public bool Executed;
    }
}
