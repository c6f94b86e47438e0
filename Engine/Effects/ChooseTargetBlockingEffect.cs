/*
 * A BlockingEffect carrying the TargetingPhase it belongs to, and no other field.
 */
namespace BravoNor.Engine.Effects
{
    public class ChooseTargetBlockingEffect : BlockingEffect
    {
        public TargetingPhase Phase;
    }
}
