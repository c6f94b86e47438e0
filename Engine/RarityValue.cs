/*
 * Declares a rarity enum that has no named values.
 */
namespace BravoNor.Engine
{
    public enum RarityValue
    {
    }
}
