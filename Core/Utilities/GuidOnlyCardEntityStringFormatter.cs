/*
 * Formats a card entity as its id followed by the asset id from the guid finder; entity 7 with
 * asset id abc gives "7(Guid abc)".
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class GuidOnlyCardEntityStringFormatter : CardEntityStringFormatter
    {
        public const string CARD_FORMAT = "{0}(Guid {1})";

        private readonly CardGuidFinder GuidFinder;

        public GuidOnlyCardEntityStringFormatter(CardGuidFinder guidFinder)
        {
            GuidFinder = guidFinder;
        }

        public string ConvertCard(Entity entity)
        {
            var guid = GuidFinder.GetAssetId(entity);
            return string.Format(CARD_FORMAT, entity.Id, guid);
        }
    }
}
