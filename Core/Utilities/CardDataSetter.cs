/*
 * Stores card data under a card guid.
 */
namespace BravoNor.Core.Utilities
{
    public interface CardDataSetter
    {
        void SetCardData(int cardGuid, CardData data);
    }
}
