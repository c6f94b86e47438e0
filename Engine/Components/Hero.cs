/*
 * Holds a hero's guid and asset id as strings.
 */
namespace BravoNor.Engine.Components
{
    public class Hero : BaseComponent
    {
        public string Guid;
        public string AssetId;
    }
}
