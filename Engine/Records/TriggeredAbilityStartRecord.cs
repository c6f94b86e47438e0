/*
 * Adds nothing to DataBagRecord; all its data lives in Values by RecordKey.
 */
namespace BravoNor.Engine.Records
{
    public class TriggeredAbilityStartRecord : DataBagRecord
    {
    }
}
