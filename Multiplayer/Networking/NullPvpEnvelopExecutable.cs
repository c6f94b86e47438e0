namespace BravoNor.Multiplayer.Networking
{
    using BravoNor.Engine.Utilities;

    public class NullPvpEnvelopExecutable : IExecutable
    {
        public void Execute()
        {
            // Do nothing. Eat the message.
        }
    }
}
