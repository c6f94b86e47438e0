/*
 * Groups the card data provider and card data copier handed in externally.
 */
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Application
{
    public struct ExternalBindings
    {
        public CardDataProvider CardDataProvider;
        public CardDataCopier   CardDataCopier;
    }
}
