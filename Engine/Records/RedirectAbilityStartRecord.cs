/*
 * A DataBagRecord that also keeps an original source id, -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class RedirectAbilityStartRecord : DataBagRecord
    {
        public int OriginalSourceId = -1;
    }
}
