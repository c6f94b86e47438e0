using System.Collections.Generic;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// One playable node: both sides' configs, the board and the scripted game events.
    /// </summary>
    public class NodeConfig
    {
        public string Id;
        public PlayerConfig PlayerConfig;
        public PlayerConfig OpponentConfig;
        public BoardConfig BoardConfig = new BoardConfig();
        public List<GameEventConfig> GameEvents = new List<GameEventConfig>();
    }
}
