/*
 * An IExecutable whose Execute does nothing at all.
 */
namespace BravoNor.Multiplayer.Networking
{
    using BravoNor.Engine.Utilities;

    public class NullExecutable : IExecutable
    {
        public void Execute()
        {
        }
    }
}
