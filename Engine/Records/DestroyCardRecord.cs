/*
 * Extends EffectIdsRecord with an effect group id that defaults to -1.
 */
namespace BravoNor.Engine.Records
{
    public class DestroyCardRecord : EffectIdsRecord
    {
        public int EffectGroupId = -1;
    }
}
