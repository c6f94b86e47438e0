/*
 * Carries a Subset string and a ForceFaceDown flag, with no card id.
 */
namespace BravoNor.Engine.Effects
{
    public class CreateCardFromSubsetEffect : Effect
    {
        public string Subset;
        public bool ForceFaceDown;
    }
}
