/*
 * An EffectIdsRecord with no fields beyond the effect's three ids.
 */
namespace BravoNor.Engine.Records
{
    public class SlowRecord : EffectIdsRecord
    {
    }
}
