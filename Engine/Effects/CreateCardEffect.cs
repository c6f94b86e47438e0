/*
 * Carries a CardGuid, which is -1 until set, and a ForceFaceDown flag.
 */
namespace BravoNor.Engine.Effects
{
    public class CreateCardEffect : Effect
    {
        public int CardGuid = -1;
        public bool ForceFaceDown;
    }
}
